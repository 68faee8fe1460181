/*
 * Builds WCF proxy wrappers for the data service endpoints, all under one base address taken from
 * application settings. Each public Create method names its .svc path and chooses where the JWT
 * comes from: the HTTP context's user, an IPrincipal, or none. Every call ends in
 * GetServiceProxyWrapper, which joins the base address and path, picks the message encoding, and
 * attaches header behaviors for the token and, when asked, the database identifier. For every
 * client except the system one, the encoding comes from a GetServiceInfo call on a fresh system
 * service client. The system client itself always uses Text, no token and no identifier, so these
 * lookups never call back into themselves.
 */
using System;
using System.ServiceModel;
using Jalbeno.Framework.Annotations;
using Jalbeno.Framework.Authentication;
using Jalbeno.Framework.ServiceProxy;
using Jalbeno.WCF.SystemService.Contracts.ServiceContracts;
using VelnoLia.Infrastructure.Authentication;
using AttachmentServicesContracts = Jalbeno.WCF.AttachmentService.Contracts.ServiceContracts;
using AuthenticationServicesContracts = Jalbeno.WCF.AuthenticationService.Contracts.ServiceContracts;
using ContactServicesContracts = Jalbeno.WCF.ContactService.Contracts.ServiceContracts;
using MasterDataServicesContracts = Jalbeno.WCF.MasterDataService.Contracts.ServiceContracts;

namespace VelnoLia.Infrastructure {
  public static class ServiceClientFactory {
    /// <summary>
    /// These context overloads take the token from the context user's identity and pass
    /// addDatabaseIdentifier as false.
    /// </summary>
    public static IServiceProxyWrapper<Jalbeno.WCF.DepartmentScheduleService.Contracts.ServiceContracts.IDepartmentScheduleService> CreateDepartmentScheduleServiceClient(System.Web.HttpContextBase httpContextBase) {
      return GetServiceProxyWrapper<Jalbeno.WCF.DepartmentScheduleService.Contracts.ServiceContracts.IDepartmentScheduleService>("DepartmentScheduleService.svc", httpContextBase, false);
    }

    public static IServiceProxyWrapper<Jalbeno.WCF.SchedulesService.Contracts.ServiceContracts.ISchedulesService> CreateSchedulesServiceClient(System.Web.HttpContextBase httpContextBase) {
      return GetServiceProxyWrapper<Jalbeno.WCF.SchedulesService.Contracts.ServiceContracts.ISchedulesService>("SchedulesService.svc", httpContextBase, false);
    }

    public static IServiceProxyWrapper<Jalbeno.WCF.ProductionService.Contracts.ServiceContracts.IProductionService> CreateProductionServiceClient(System.Web.HttpContextBase httpContextBase) {
      return GetServiceProxyWrapper<Jalbeno.WCF.ProductionService.Contracts.ServiceContracts.IProductionService>("ProductionService.svc", httpContextBase, false);
    }

    public static IServiceProxyWrapper<Jalbeno.WCF.WebCalendarService.Contracts.ServiceContracts.IWebCalendarService> CreateWebCalendarServiceClient(System.Web.HttpContextBase httpContextBase) {
      return GetServiceProxyWrapper<Jalbeno.WCF.WebCalendarService.Contracts.ServiceContracts.IWebCalendarService>("WebCalendarService.svc", httpContextBase, false);
    }

    public static IServiceProxyWrapper<Jalbeno.WCF.DutyRosterService.Contracts.ServiceContracts.IDutyRosterService> CreateDutyRosterServiceClient(System.Web.HttpContextBase httpContextBase) {
      return GetServiceProxyWrapper<Jalbeno.WCF.DutyRosterService.Contracts.ServiceContracts.IDutyRosterService>("DutyRosterService.svc", httpContextBase, false);
    }

    public static IServiceProxyWrapper<Jalbeno.WCF.MonthReportService.Contracts.ServiceContracts.IMonthReportService> CreateMonthReportServiceClient(System.Web.HttpContextBase httpContextBase) {
      return GetServiceProxyWrapper<Jalbeno.WCF.MonthReportService.Contracts.ServiceContracts.IMonthReportService>("MonthReportService.svc", httpContextBase, false);
    }

    /// <summary>
    /// Passing a null token means GetServiceProxyWrapper adds no JWT header behavior.
    /// </summary>
    public static IServiceProxyWrapper<AuthenticationServicesContracts.IAuthenticationService> CreateAuthenticationServiceClient() {
      return GetServiceProxyWrapper<AuthenticationServicesContracts.IAuthenticationService>("AuthenticationService.svc", (string) null, false);
    }

    public static IServiceProxyWrapper<ISystemService> CreateSystemServiceClient() {
      // Never try to get a user specific data or add a database identifier here, since we're in unauthenticated context here!
      return GetServiceProxyWrapper<ISystemService>("SystemService.svc", (string) null, false);
    }

    public static IServiceProxyWrapper<AuthenticationServicesContracts.IAuthenticationService> CreateAuthenticationServiceClient(System.Web.HttpContextBase httpContextBase) {
      return GetServiceProxyWrapper<AuthenticationServicesContracts.IAuthenticationService>("AuthenticationService.svc", httpContextBase, false);
    }

    /// <summary>
    /// The token is read from the given principal's identity rather than from an HTTP context.
    /// </summary>
    public static IServiceProxyWrapper<ContactServicesContracts.IContactService> CreateContactServiceClient(System.Security.Principal.IPrincipal user) {
      string token = user.Identity.GetAuthentication();
      return GetServiceProxyWrapper<ContactServicesContracts.IContactService>("ContactService.svc", token, false);
    }

    public static IServiceProxyWrapper<MasterDataServicesContracts.IMasterDataService> CreateMasterDataServiceClient(System.Security.Principal.IPrincipal user) {
      string token = user.Identity.GetAuthentication();
      return GetServiceProxyWrapper<MasterDataServicesContracts.IMasterDataService>("MasterDataService.svc", token, false);
    }

    /// <summary>
    /// This is the only client here that sets addDatabaseIdentifier, which adds a second
    /// GetServiceInfo call each time it is created.
    /// </summary>
    public static IServiceProxyWrapper<AttachmentServicesContracts.IPersonAttachmentService> CreatePersonAttachmentServiceClient(System.Security.Principal.IPrincipal user) {
      string token = user.Identity.GetAuthentication();
      return GetServiceProxyWrapper<AttachmentServicesContracts.IPersonAttachmentService>("PersonAttachmentService.svc", token, true);
    }

    [CanBeNull]
    public static IServiceProxyWrapper<TServiceInterface> GetServiceProxyWrapper<TServiceInterface>(string path, System.Web.HttpContextBase httpContextBase, bool addDatabaseIdentifier) where TServiceInterface : class {
      // The context's User must be set, since its identity supplies the token.
      return GetServiceProxyWrapper<TServiceInterface>(path, httpContextBase.User.Identity.GetAuthentication(), addDatabaseIdentifier);
    }

    [CanBeNull]
    public static IServiceProxyWrapper<TServiceInterface> GetServiceProxyWrapper<TServiceInterface>(string path, string token, bool addDatabaseIdentifier) where TServiceInterface : class {
      string baseUriString = global::VelnoLia.Properties.Settings.Default.DataServiceBaseAddress;
      // An empty base address setting yields null instead of a proxy, so callers of any Create
      // method must handle null.
      if (string.IsNullOrEmpty(baseUriString)) {
        return null;
      }

      UriBuilder builder = new UriBuilder(baseUriString);
      if (!path.StartsWith("/")) {
        path = "/" + path;
      }

      builder.Path = path;
      Uri baseUri = builder.Uri;

      WSMessageEncoding messageEncoding;
      if (typeof(TServiceInterface) == typeof(ISystemService)) {
        // Get Service Info Call must be compatible with first versions of Data service exchange in Text Encoding!
        messageEncoding = WSMessageEncoding.Text;
      }
      else {
        // The service is asked for its encoding each time a non-system client is built.
        messageEncoding = GetMessageEncoding();
      }

      // Every proxy gets a five-minute timeout.
      IServiceProxyWrapper<TServiceInterface> proxyWrapper = ServiceProxyFactory.Create<TServiceInterface>(baseUri, timeout:TimeSpan.FromMinutes(5), messageEncoding:messageEncoding);
      proxyWrapper.Configure(f => {
        // A null or empty token adds no JWT header, so calls go out without one.
        if (!string.IsNullOrEmpty(token)) {
          // The options are parsed from the DataServiceOptions setting each time this
          // configuration runs.
          JalbenoDataServiceOptions dataOptions = new JalbenoDataServiceOptions(global::VelnoLia.Properties.Settings.Default.DataServiceOptions);
          f.Endpoint.Behaviors.Add(new JwtHeaderEndpointBehavior(dataOptions, token));
        }
        if (addDatabaseIdentifier) {
          f.Endpoint.Behaviors.Add(new DatabaseIdentifierHeaderEndpointBehavior(GetDatabaseIdentifier()));
        }
      });
      return proxyWrapper;
    }

    private static WSMessageEncoding GetMessageEncoding() {
      // This uses the Text-encoded system client, so it cannot recurse. That client is built from
      // the same base address setting that already passed the null check, so Return is called on a
      // wrapper.
      Jalbeno.WCF.SystemService.Contracts.DataContracts.GetServiceInfoResponse serviceInfo = CreateSystemServiceClient().Return(s => s.GetServiceInfo());
      if (serviceInfo.MessageEncoding == Jalbeno.WCF.SystemService.Contracts.DataContracts.ServiceMessageEncoding.Text) {
        return WSMessageEncoding.Text;
      }

      // Any reported encoding other than Text maps to Mtom.
      return WSMessageEncoding.Mtom;
    }

    /// <summary>
    /// The loop is avoided because CreateSystemServiceClient passes addDatabaseIdentifier as false.
    /// </summary>
    private static string GetDatabaseIdentifier() {
      // Never try to get a database identifier in an unauthenticated context, otherwise we run into a loop!
      return CreateSystemServiceClient().Return(s => s.GetServiceInfo().DatabaseIdentifier);
    }
  }
}
