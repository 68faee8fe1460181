using System.ComponentModel;
using System.Linq;
using System.Web.Mvc;

namespace VelnoLia.Infrastructure.Authorization
{
    /// <summary>
    /// Lets in a signed-in user who holds one of the products; with none named, any signed-in user.
    /// </summary>
    public class AuthorizeJalbenoAttribute : AuthorizeAttribute
    {
        public AuthorizeJalbenoAttribute(params JalbenoProduct[] products)
        {
            var converter = TypeDescriptor.GetConverter(typeof(JalbenoProduct));
            Roles = string.Join(",", products.Select(p => converter.ConvertToString(p)));
        }
    }
}
