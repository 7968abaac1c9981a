// Stand-in for the Welririx applet framework (not served anywhere): results and the component list.
using System;
using System.Collections.Generic;
using System.Web.Compilation;

namespace Welririx.Core
{
    /// <summary>
    /// How bad a result is; from Error on it is a failure.
    /// </summary>
    public enum ResultSeverity
    {
        Success,
        NoDataFound,
        Error,
        Severe,
    }

    /// <summary>
    /// The outcome of a step; adding two keeps the worse one.
    /// </summary>
    public class Result
    {
        public Result(object source, long code, ResultSeverity severity, string message, Exception ex = null)
        {
            Code = code;
            Severity = severity;
            Message = message;
        }

        public Result(long code, ResultSeverity severity, string message)
            : this(null, code, severity, message)
        {
        }

        public static Result Success
        {
            get { return new Result(0, ResultSeverity.Success, ""); }
        }

        public static Result NoDataFound
        {
            get { return new Result(0, ResultSeverity.NoDataFound, "No data found"); }
        }

        public long Code { get; private set; }
        public ResultSeverity Severity { get; private set; }
        public string Message { get; private set; }

        public bool IsSuccess
        {
            get { return Severity < ResultSeverity.Error; }
        }

        public bool IsNoDataFound
        {
            get { return Severity == ResultSeverity.NoDataFound; }
        }

        public static Result operator +(Result a, Result b)
        {
            return b.Severity > a.Severity ? b : a;
        }

        public override string ToString()
        {
            return Severity + " " + Code + " " + Message;
        }
    }
}

namespace Welririx.Core.Business
{
    /// <summary>
    /// A business component.
    /// </summary>
    public interface IComponent
    {
        object GetProperty(string name);
    }

    /// <summary>
    /// A list of components.
    /// </summary>
    public class ComponentCollection : List<IComponent>
    {
    }

    /// <summary>
    /// The components of an applet, each created from its moniker (the full name of its class) under an id.
    /// </summary>
    public class ComponentList
    {
        private Dictionary<string, IComponent> m_Components = new Dictionary<string, IComponent>();

        public int Count
        {
            get { return m_Components.Count; }
        }

        public void Add(string moniker, string id)
        {
            m_Components[id] = NewComponent(moniker);
        }

        public IComponent GetByID(string id)
        {
            IComponent comp;
            m_Components.TryGetValue(id, out comp);
            return comp;
        }

        public static IComponent NewComponent(string moniker)
        {
            return (IComponent)Activator.CreateInstance(BuildManager.GetType(moniker, true));
        }
    }
}
