/*
 * Minimal ISite that reports no component, container or services and is never in design mode; only
 * Name stores a value.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Windows.Forms;

namespace QuasaTo
{
    class myIsite : ISite, IServiceProvider
    {
        public virtual IComponent Component => null;

        public virtual IContainer Container => null;

        public virtual bool DesignMode => false;

        public virtual string Name { get; set; }

        public virtual object GetService(Type serviceType)
        {
            return null;
        }
    }
}
