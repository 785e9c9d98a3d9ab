// Stand-in for the fitting-API (FAPI) protocol and access layer of the hearing aids, which is not
// served here: the service contracts a device advertises, the request generator that collects
// reads, writes and commands into one request, and the viewer that reads the device's answers
// back from that request. A device (the simulated pair in stubs/HearingAidSimulation) executes the
// request's operations and fills its answers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;

namespace FapiProtocol.Core.Contracts
{
    /// <summary>
    /// A service a device offers, in one version.
    /// </summary>
    public interface IFapiContract
    {
        long Id { get; }

        Version Version { get; }
    }

    public interface IFapiRequestGeneratorFactory
    {
        IFapiRequestGenerator Create();
    }

    public interface IFapiSettingViewerFactory
    {
        IFapiSettingViewer Create(FapiRequest answeredRequest);
    }
}

namespace FapiProtocol.Core.Models
{
    public class FapiContract : IFapiContract
    {
        public FapiContract(long id, Version version)
        {
            Id = id;
            Version = version;
        }

        public long Id { get; }

        public Version Version { get; }
    }
}

namespace DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts
{
    public enum FapiRequestMode
    {
        Default,
        ReadOnly,
        Permanent,
    }

    public enum FapiOperationKind
    {
        Read,
        Write,
        Command,
    }

    /// <summary>
    /// One read, write or command of a request. Setting is the name without Get/Set/SetRaw or
    /// Send...Command; Program is set for a per-program setting; AnswerKey is where the device puts
    /// a read's answer.
    /// </summary>
    public class FapiOperation
    {
        public long ServiceId { get; set; }

        public Version Version { get; set; }

        public FapiOperationKind Kind { get; set; }

        public string Setting { get; set; }

        public int? Program { get; set; }

        public double[] Values { get; set; }

        public string AnswerKey { get; set; }
    }

    /// <summary>
    /// A serialized request: its operations, and after the device handled it, the answers and the
    /// error code (0 = ok).
    /// </summary>
    public class FapiRequest
    {
        public FapiRequest(FapiRequestMode mode, IReadOnlyList<FapiOperation> operations)
        {
            Mode = mode;
            Operations = operations;
        }

        public FapiRequestMode Mode { get; }

        public IReadOnlyList<FapiOperation> Operations { get; }

        public IDictionary<string, double[]> Answers { get; } = new Dictionary<string, double[]>();

        public int ErrorCode { get; set; }

        public int GetErrorCode() => ErrorCode;
    }
}

namespace FapiAccessLayer
{
    /// <summary>
    /// A step value of a setting: its device ID. Steps are equal when their IDs are.
    /// </summary>
    public class Step
    {
        public Step(int id)
        {
            ID = id;
        }

        public int ID { get; }

        public bool ToBool() => ID != 0;

        public static bool operator ==(Step left, Step right) => left?.ID == right?.ID;

        public static bool operator !=(Step left, Step right) => !(left == right);

        public override bool Equals(object obj) => obj is Step step && step.ID == ID;

        public override int GetHashCode() => ID;

        public override string ToString() => ID.ToString();
    }

    public sealed class OnOffLowercaseStep : Step
    {
        public static readonly OnOffLowercaseStep Off = new OnOffLowercaseStep(0);
        public static readonly OnOffLowercaseStep On = new OnOffLowercaseStep(1);

        private OnOffLowercaseStep(int id) : base(id) { }

        public static explicit operator OnOffLowercaseStep(int id) => new OnOffLowercaseStep(id);
    }

    public sealed class YesNoStep : Step
    {
        public static readonly YesNoStep No = new YesNoStep(0);
        public static readonly YesNoStep Yes = new YesNoStep(1);

        private YesNoStep(int id) : base(id) { }
    }

    /// <summary>
    /// A setting as the viewer shows it, over the answers of one request. Value and
    /// GetElements() read the setting, GetValueInProgram/GetElements(programId) its value in one
    /// program. A setting that was not requested throws.
    /// </summary>
    public class Setting<T>
    {
        private readonly IDictionary<string, double[]> _answers;
        private readonly string _key;
        private readonly Func<double, T> _convert;

        public Setting(IDictionary<string, double[]> answers, string key, Func<double, T> convert)
        {
            _answers = answers;
            _key = key;
            _convert = convert;
        }

        public T Value => GetElements().First();

        public IReadOnlyCollection<T> GetElements() => Answer(_key).Select(_convert).ToList();

        public IReadOnlyCollection<T> GetElements(int programId) => Answer(_key + "/" + programId).Select(_convert).ToList();

        public T GetValueInProgram(int programId) => GetElements(programId).First();

        public IReadOnlyCollection<uint> GetRawElements() => Answer(_key).Select(value => (uint)value).ToList();

        private double[] Answer(string key)
        {
            if (!_answers.TryGetValue(key, out var values))
            {
                throw new InvalidOperationException($"{key} was not read by this request.");
            }
            return values;
        }
    }

    /// <summary>
    /// Base of a service's request methods (Communication_M_m): each call adds one operation and
    /// returns the service. The service name and version come from the namespace and class name.
    /// </summary>
    public abstract class FapiCommunication
    {
        private readonly long _serviceId;

        protected FapiCommunication(long serviceId)
        {
            _serviceId = serviceId;
        }

        internal List<FapiOperation> Operations { get; set; }

        protected void Add(FapiOperationKind kind, string method, int? program, IEnumerable<double> values)
        {
            var prefix = kind == FapiOperationKind.Read ? "Get" : kind == FapiOperationKind.Command ? "Send" : method.StartsWith("SetRaw") ? "SetRaw" : "Set";
            var setting = method.Substring(prefix.Length);
            if (kind == FapiOperationKind.Command)
            {
                setting = setting.Substring(0, setting.Length - "Command".Length);
            }
            Operations.Add(new FapiOperation
            {
                ServiceId = _serviceId,
                Version = FapiNames.Version(GetType()),
                Kind = kind,
                Setting = setting,
                Program = program,
                Values = values.ToArray(),
                AnswerKey = FapiNames.Key(GetType(), setting) + (program == null ? string.Empty : "/" + program),
            });
        }
    }

    /// <summary>
    /// The request methods' helpers, each taking the operation's setting from the calling method's
    /// name and returning the service for the next call.
    /// </summary>
    public abstract class FapiCommunication<TSelf> : FapiCommunication
        where TSelf : FapiCommunication<TSelf>
    {
        protected FapiCommunication(long serviceId) : base(serviceId) { }

        protected TSelf Read(int? program = null, [CallerMemberName] string method = null) => Added(FapiOperationKind.Read, method, program, new double[0]);

        protected TSelf Write(IEnumerable<Step> steps, [CallerMemberName] string method = null) => Added(FapiOperationKind.Write, method, null, steps.Select(step => (double)step.ID));

        protected TSelf WriteRaw(IEnumerable<uint> values, [CallerMemberName] string method = null) => Added(FapiOperationKind.Write, method, null, values.Select(value => (double)value));

        protected TSelf Command(double[] arguments, [CallerMemberName] string method = null) => Added(FapiOperationKind.Command, method, null, arguments);

        private TSelf Added(FapiOperationKind kind, string method, int? program, IEnumerable<double> values)
        {
            Add(kind, method, program, values);
            return (TSelf)this;
        }
    }

    /// <summary>
    /// Base of a service's settings as answered (SettingViewer_M_m).
    /// </summary>
    public abstract class FapiServiceViewer
    {
        internal IDictionary<string, double[]> Answers { get; set; }

        protected Setting<Step> Steps([CallerMemberName] string setting = null) => new Setting<Step>(Answers, FapiNames.Key(GetType(), setting), value => new Step((int)value));

        protected Setting<double> Numbers([CallerMemberName] string setting = null) => new Setting<double>(Answers, FapiNames.Key(GetType(), setting), value => value);
    }

    internal static class FapiNames
    {
        /// <summary>
        /// "Communication_6_2" and "SettingViewer_6_2" give 6.2.
        /// </summary>
        public static Version Version(Type type)
        {
            var parts = type.Name.Split('_');
            return new Version(int.Parse(parts[1]), int.Parse(parts[2]));
        }

        /// <summary>
        /// Service, version and setting, so a viewer of another version than the request's does
        /// not find the answer.
        /// </summary>
        public static string Key(Type type, string setting) => $"{type.Namespace.Split('.').Last()}_{Version(type)}.{setting}";
    }

    public class FapiRequestGeneratorFactory : IFapiRequestGeneratorFactory
    {
        public IFapiRequestGenerator Create() => new FapiRequestGenerator();
    }

    public class FapiSettingViewerFactory : IFapiSettingViewerFactory
    {
        public IFapiSettingViewer Create(FapiRequest answeredRequest) => new FapiSettingViewer(answeredRequest);
    }

    internal class FapiRequestGenerator : IFapiRequestGenerator
    {
        private readonly List<FapiOperation> _operations = new List<FapiOperation>();
        private FapiRequestMode _mode = FapiRequestMode.Default;

        public IFapiRequestGenerator AsReadOnlySetting()
        {
            _mode = FapiRequestMode.ReadOnly;
            return this;
        }

        public IFapiRequestGenerator AsPermanentSetting()
        {
            _mode = FapiRequestMode.Permanent;
            return this;
        }

        public T SelectService<T>() where T : FapiCommunication, new() => new T { Operations = _operations };

        public FapiRequest SerializeFapiCommunicationRequest() => new FapiRequest(_mode, _operations.ToList());
    }

    internal class FapiSettingViewer : IFapiSettingViewer
    {
        private readonly FapiRequest _request;

        public FapiSettingViewer(FapiRequest request)
        {
            _request = request;
        }

        public T SelectService<T>() where T : FapiServiceViewer, new() => new T { Answers = _request.Answers };
    }
}

namespace FapiAccessLayer.Abstractions
{
    public interface IFapiRequestGenerator
    {
        IFapiRequestGenerator AsReadOnlySetting();

        IFapiRequestGenerator AsPermanentSetting();

        T SelectService<T>() where T : FapiCommunication, new();

        FapiRequest SerializeFapiCommunicationRequest();
    }

    public interface IFapiSettingViewer
    {
        T SelectService<T>() where T : FapiServiceViewer, new();
    }
}
