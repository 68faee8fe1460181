/*
 * Adapts a Unity container to the Web API dependency resolver. Controller types are always
 * resolved. An unregistered interface or abstract type yields null or no services, which tells Web
 * API to use its own default. BeginScope wraps a child container, and disposing any resolver
 * disposes the container it wraps.
 */
using System;
using System.Collections.Generic;
using System.Web.Http.Dependencies;
using Unity;

namespace VelnoLia.Infrastructure
{
    public class UnityResolver : IDependencyResolver, IDependencyScope
    {
		private readonly IUnityContainer m_container;

		public UnityResolver(IUnityContainer container)
        {
			m_container = container;
        }

        public object GetService(Type serviceType) {
            // A controller is resolved without the registration check, so a resolution failure
            // throws instead of returning null.
            if (typeof(System.Web.Http.Controllers.IHttpController).IsAssignableFrom(serviceType)) {
                return this.m_container.Resolve(serviceType);
            }

            if (!IsRegistered(serviceType))
            {
                return null;
            }

            return this.m_container.Resolve(serviceType);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            // A registered type first yields its default registration, followed by whatever
            // ResolveAll returns for the type.
            if (IsRegistered(serviceType))
            {
                yield return this.m_container.Resolve(serviceType);
            }

            foreach (var service in this.m_container.ResolveAll(serviceType)) {
                yield return service;
            }
        }

        public IDependencyScope BeginScope() {
			return new UnityResolver(m_container.CreateChildContainer());
		}

        /// <summary>
        /// Concrete types are always reported as registered. An interface or abstract type needs a
        /// registration, either of the exact type or, for a closed generic such as
        /// IList&lt;int&gt;, of its open definition IList&lt;&gt;.
        /// </summary>
        private bool IsRegistered(Type typeToCheck)
        {
            var isRegistered = true;

            if (typeToCheck.IsInterface || typeToCheck.IsAbstract)
            {
                isRegistered = m_container.IsRegistered(typeToCheck);

                if (!isRegistered && typeToCheck.IsGenericType)
                {
                    isRegistered = m_container.IsRegistered(typeToCheck.GetGenericTypeDefinition());
                }
            }

            return isRegistered;
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // For a scope this disposes the child container; for the root resolver it disposes the
            // root container.
            m_container.Dispose();
        }
    }
}
