/*
 * Keeps one Unity-resolved object per HTTP request by storing it in that request's Items
 * dictionary under a key unique to this manager.
 */
using System;
using System.Web;
using Microsoft.Practices.Unity;

namespace Happy.Unity
{
    public sealed partial class PerRequestLifetimeManager : LifetimeManager
    {
        public PerRequestLifetimeManager()
        {
            // A fresh Guid per manager stops separate registrations from sharing an entry.
            this._key = Guid.NewGuid();
        }

        public override object GetValue()
        {
            // Needs an active request; a missing key yields null, so Unity builds a new object.
            return HttpContext.Current.Items[this._key];
        }

        public override void SetValue(object newValue)
        {
            HttpContext.Current.Items[this._key] = newValue;
        }

        public override void RemoveValue()
        {
            HttpContext.Current.Items.Remove(this._key);
        }
    }
}
