namespace RENBEVIA.Foundation.Shared.Abstractions.Contracts
{
    /// <summary>
    /// A volume position as a slider shows it; null when the device gave none.
    /// </summary>
    public interface IVolume
    {
        int? SliderValue { get; }
    }

    public interface ITinnitusVolume
    {
        int? SliderValue { get; }
    }

    public interface ISoundBalance
    {
        int? SliderValue { get; }
    }

    public interface ICrosVolume
    {
        int? SliderValue { get; }
    }
}
