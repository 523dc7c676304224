// Stand-in for the absent CMS framework that loads the module: contracts the module implements (jobs, start-up, permission-log types, entities, subscribers).
using System;
using System.Collections.Generic;

namespace Lanravia
{
    public interface IGlobalRegister
    {
        void Application_Start(object sender, EventArgs e);
        void Application_End(object sender, EventArgs e);
    }

    public interface IMySubmitJob
    {
        KeyValuePair<bool, string> Execute(string json = null);
    }

    public interface IPermissionsLogType
    {
        MyDictionary<string, string> RegistTo();
    }

    /// <summary>Marker base of every entity (no member of it is used).</summary>
    public interface IModels { }

    /// <summary>Used as a base CLASS with `override` members despite the I- prefix.</summary>
    public abstract class ISubscriber<T>
    {
        public abstract string GetKey();
        public abstract void Accept(T subject);
    }
}
