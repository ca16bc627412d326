// Stand-in for the vendor framework's state persistence: business objects kept in the ASP.NET session.
// Changes are held by the provider and reach the session (and so later requests) on Save().
using System.Collections.Generic;
using System.Web;

namespace Personify.Persistence
{
    public interface IBocStateProvider
    {
        object Get(string key);
        void Put(string key, object value);
        void Remove(string key);
        void Save();
    }

    public static class BocStateFactory
    {
        public static IBocStateProvider GetNewInstance()
        {
            return new SessionStateProvider();
        }

        private class SessionStateProvider : IBocStateProvider
        {
            private readonly Dictionary<string, object> _changes = new Dictionary<string, object>();

            public object Get(string key)
            {
                object value;
                if (key == null)
                {
                    return null;
                }
                return _changes.TryGetValue(key, out value) ? value : HttpContext.Current.Session[key];
            }

            public void Put(string key, object value)
            {
                _changes[key] = value;
            }

            public void Remove(string key)
            {
                _changes[key] = null;
            }

            public void Save()
            {
                foreach (var change in _changes)
                {
                    if (change.Value == null)
                    {
                        HttpContext.Current.Session.Remove(change.Key);
                    }
                    else
                    {
                        HttpContext.Current.Session[change.Key] = change.Value;
                    }
                }
                _changes.Clear();
            }
        }
    }
}
