// Stand-in for the maker's framework library (Jalbeno.Framework.ServiceProxy): WCF client proxies over BasicHttpBinding.
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Jalbeno.Framework.ServiceProxy
{
    public interface IServiceProxyWrapper<T> where T : class
    {
        /// <summary>Opens a channel, calls, closes it, and hands back the result.</summary>
        TResult Return<TResult>(Func<T, TResult> call);

        /// <summary>Opens a channel, calls, and closes it.</summary>
        void Use(Action<T> call);

        /// <summary>Hands out the channel factory, e.g. to add endpoint behaviors.</summary>
        void Configure(Action<ChannelFactory<T>> configure);
    }

    public static class ServiceProxyFactory
    {
        public static IServiceProxyWrapper<T> Create<T>(Uri uri, TimeSpan timeout, WSMessageEncoding messageEncoding) where T : class
        {
            var binding = new BasicHttpBinding
            {
                MessageEncoding = messageEncoding,
                OpenTimeout = timeout,
                SendTimeout = timeout,
                ReceiveTimeout = timeout,
                CloseTimeout = timeout,
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max
            };
            return new ServiceProxyWrapper<T>(new ChannelFactory<T>(binding, new EndpointAddress(uri)));
        }

        private class ServiceProxyWrapper<T> : IServiceProxyWrapper<T> where T : class
        {
            private readonly ChannelFactory<T> m_factory;

            public ServiceProxyWrapper(ChannelFactory<T> factory)
            {
                m_factory = factory;
            }

            public void Configure(Action<ChannelFactory<T>> configure) => configure(m_factory);

            public void Use(Action<T> call) => Return<object>(s => { call(s); return null; });

            public TResult Return<TResult>(Func<T, TResult> call)
            {
                var channel = (IClientChannel)m_factory.CreateChannel();
                try
                {
                    channel.Open();
                    var result = call((T)channel);
                    channel.Close();
                    return result;
                }
                catch
                {
                    channel.Abort();
                    throw;
                }
            }
        }
    }

    /// <summary>Puts a plain SOAP header on every outgoing message.</summary>
    public class HeaderEndpointBehavior : IEndpointBehavior, IClientMessageInspector
    {
        private readonly string m_name;
        private readonly string m_value;

        public HeaderEndpointBehavior(string name, string value)
        {
            m_name = name;
            m_value = value;
        }

        public const string HeaderNamespace = "urn:jalbeno-data-service";

        /// <summary>The header's value in the message that the current operation is handling, or null.</summary>
        public static string Read(string name)
        {
            var headers = OperationContext.Current?.IncomingMessageHeaders;
            var index = headers?.FindHeader(name, HeaderNamespace) ?? -1;
            return index < 0 ? null : headers.GetHeader<string>(index);
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            request.Headers.Add(MessageHeader.CreateHeader(m_name, HeaderNamespace, m_value));
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) => clientRuntime.MessageInspectors.Add(this);

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }

        public void Validate(ServiceEndpoint endpoint) { }
    }

    /// <summary>Sends the database identifier that the data service reports, so it can check the client speaks of the same database.</summary>
    public class DatabaseIdentifierHeaderEndpointBehavior : HeaderEndpointBehavior
    {
        public const string HeaderName = "DatabaseIdentifier";

        public DatabaseIdentifierHeaderEndpointBehavior(string databaseIdentifier) : base(HeaderName, databaseIdentifier) { }
    }
}
