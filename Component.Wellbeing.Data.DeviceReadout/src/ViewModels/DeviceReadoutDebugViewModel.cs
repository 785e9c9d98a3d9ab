/*
 * Debug view model that shows device readout state. The stored operation time and last fit packet
 * time come from configuration. A mobility class snapshot and the data logging reset timestamp are
 * read live from the hearing system. Each value is a property that raises PropertyChanged when
 * set. Initialize or the ReloadDeviceReadoutData command runs one refresh, which reads the three
 * groups in order and uses IsRefreshing to skip overlapping runs.
 */
namespace Component.Wellbeing.Data.DeviceReadout.ViewModels;

using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using System;
using System.ComponentModel;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using System.Windows.Input;
using Component.HearingAidConnection.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using System.Diagnostics.CodeAnalysis;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;

public class DeviceReadoutDebugViewModel : INotifyPropertyChanged
{
    private readonly IConfigurationService _configurationService;

    private string _latestFitPacketReceived;
    private bool _isRefreshing;
    private string _latestOpTime;
    private DataLoggingWellbeingDto _longTermData;
    private string _dataLoggingResetTimestamp;
    private IHearingSystem _bleHearingSystem;
    private IBleHearingSystemProvider _bleHearingSystemProvider;

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public string LatestFitPacketReceived {
        get => this._latestFitPacketReceived;
        set {
            this._latestFitPacketReceived = value;
            this.OnPropertyChanged();
        }
    }

    public bool IsRefreshing {
        get => this._isRefreshing;
        set {
            this._isRefreshing = value;
            this.OnPropertyChanged();
        }
    }

    public string LatestOperationTime {
        get => this._latestOpTime;
        set {
            this._latestOpTime = value;
            this.OnPropertyChanged();
        }
    }

    [ExcludeFromCodeCoverage]
    public DataLoggingWellbeingDto LongTermData {
        get => this._longTermData;
        set {
            this._longTermData = value;
            this.OnPropertyChanged();
        }
    }

    public string DataLoggingResetTimestamp {
        get => this._dataLoggingResetTimestamp;
        set {
            this._dataLoggingResetTimestamp = value;
            this.OnPropertyChanged();
        }
    }

    [ExcludeFromCodeCoverage]
    public DeviceReadoutDebugViewModel(IConfigurationService configurationService, IBleHearingSystemProvider bleHearingSystemProvider)
    {
        _configurationService = configurationService;
        _bleHearingSystemProvider = bleHearingSystemProvider;
        // The hearing system is captured once here, so later changes to the provider's
        // BleHearingSystem are not seen by this view model.
        _bleHearingSystem = _bleHearingSystemProvider.BleHearingSystem;

        // The async lambda becomes an async void Action, so Execute returns before the refresh
        // finishes. HandleReloadDeviceReadoutData catches its own exceptions.
        ReloadDeviceReadoutData = new Command(async () =>
        {
            await HandleReloadDeviceReadoutData();
        }, () =>
        {
            // Always executable; overlapping runs are prevented by the IsRefreshing check instead.
            return true;
        });
    }

    public void Initialize()
    {
        ReloadDeviceReadoutData.Execute(null);
    }

    [ExcludeFromCodeCoverage]
    public ICommand ReloadDeviceReadoutData { get; private set; }

    private async Task HandleReloadDeviceReadoutData()
    {
        // The flag is checked and set before the first await, so a reload requested while one is
        // in flight returns without doing anything.
        if (IsRefreshing) { return; }

        IsRefreshing = true;

        try
        {
            // The reads run in order, so an exception in one skips all the reads after it.
            await ReadFetchingConfig();
            await ReadLongTermData();
            await ReadDataLoggingResetTimestamp();
        }
        catch (Exception)
        {
            // A failed read leaves the previously shown values in place.
        }
        finally
        {
            // Clearing the flag in finally keeps a failed refresh from blocking every later
            // reload.
            IsRefreshing = false;
        }
    }

    private async Task ReadFetchingConfig()
    {
        // Operation Time
        var timeOfOperation = await _configurationService.GetConfiguration(ConfigurationKeys.LatestFitPacketOperationTime);
        LatestOperationTime = $"{timeOfOperation}";

        // Last Fit Packet
        var latestFitPacket = await _configurationService.GetConfiguration(ConfigurationKeys.LatestFitPacketReceived);
        // The s format gives the sortable pattern yyyy-MM-ddTHH:mm:ss.
        LatestFitPacketReceived = $"{latestFitPacket:s}";
    }

    [ExcludeFromCodeCoverage]
    private async Task ReadLongTermData()
    {
        // A null hearing system throws here, and HandleReloadDeviceReadoutData swallows the
        // exception. If the side is not Connected, LongTermData keeps its previous value.
        var hearingSide = await _bleHearingSystem.Wellbeing().GetReadoutSide();
        if (_bleHearingSystem.DeviceState().GetConnectionStatus(hearingSide) == ConnectionStatus.Connected)
        {
            // This token source has no timeout, unlike the five-second one used for the reset
            // timestamp, so the snapshot read waits as long as the device call takes.
            using (var cts = new CancellationTokenSource())
            {
                var longTermData = await _bleHearingSystem.Wellbeing().GetSnapshotMobilityClassesAsync(hearingSide, cts.Token);
                LongTermData = longTermData;
            }
        }
    }

    private async Task ReadDataLoggingResetTimestamp()
    {
        var hearingSide = await _bleHearingSystem.Wellbeing().GetReadoutSide();
        if (_bleHearingSystem.DeviceState().GetConnectionStatus(hearingSide) == ConnectionStatus.Connected)
        {
            using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5)))
            {
                var longTermDataInitializationTimestampSeconds =
                    await _bleHearingSystem.Wellbeing().GetDataLoggingResetTimeStampAsync(hearingSide, cts.Token);

                // The seconds are read as Unix time, giving a UTC DateTimeOffset. The s format
                // then drops the offset from the displayed text.
                var timestamp = DateTimeOffset.FromUnixTimeSeconds(longTermDataInitializationTimestampSeconds);

                DataLoggingResetTimestamp = $"{timestamp:s}";
            }
        }
    }
}
