// Namespaces that controllers import without using a member of them.
namespace VelnoLia.Infrastructure.Localization { }

namespace VelnoLia.Infrastructure.ServiceClients.Extensions { }
