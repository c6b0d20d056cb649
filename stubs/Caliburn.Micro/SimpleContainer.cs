// Stand-in for Caliburn.Micro 3 (the registry does not serve it): a small singleton container.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    public class SimpleContainer
    {
        private readonly Dictionary<Type, Func<object>> _entries = new Dictionary<Type, Func<object>>();

        public void Singleton<TImplementation>()
        {
            Singleton<TImplementation, TImplementation>();
        }

        public void Singleton<TService, TImplementation>() where TImplementation : TService
        {
            object instance = null;
            _entries[typeof(TService)] = () => instance ?? (instance = BuildInstance(typeof(TImplementation)));
        }

        public object GetInstance(Type service, string key)
        {
            return _entries.TryGetValue(service, out var factory) ? factory() : null;
        }

        public IEnumerable<object> GetAllInstances(Type service)
        {
            var instance = GetInstance(service, null);
            return instance == null ? new object[0] : new[] { instance };
        }

        /// <summary>
        /// Fills the public settable properties whose type is registered and still empty.
        /// </summary>
        public void BuildUp(object instance)
        {
            foreach (var property in instance.GetType().GetProperties().Where(p => p.CanWrite && _entries.ContainsKey(p.PropertyType)))
            {
                if (property.GetValue(instance) == null)
                    property.SetValue(instance, GetInstance(property.PropertyType, null));
            }
        }

        private object BuildInstance(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var args = constructor.GetParameters().Select(p => GetInstance(p.ParameterType, null)).ToArray();
            return constructor.Invoke(args);
        }
    }
}
