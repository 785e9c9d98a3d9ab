/*
 * Compares the data logging reset timestamp read from the connected hearing system with the values
 * last stored in configuration. This tells initialization, a new reset and no change apart.
 * CheckIfResetHappened first reads the device timestamp through GetResetTimestamp. If no hearing
 * system is present or its readout side is not connected, it reports neither case. Missing stored
 * values mean initialization, and a device timestamp later than the stored one means a reset.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Data.DeviceReadout.Interfaces.Utils;
using Component.Wellbeing.Data.DeviceReadout.Models;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Enums;

namespace Component.Wellbeing.Data.DeviceReadout.Utils
{
	public class DataLoggingResetDetector : IDataLoggingResetDetector
	{
		private readonly IConfigurationService _configurationService;
		private readonly IBleHearingSystemProvider _bleHearingSystemProvider;
		private readonly ILogger<DataLoggingResetDetector> _logger;

		public DataLoggingResetDetector(IConfigurationService configurationService, IBleHearingSystemProvider bleHearingSystemProvider, ILogger<DataLoggingResetDetector> logger)
		{
			_configurationService = configurationService;
			_bleHearingSystemProvider = bleHearingSystemProvider;
			_logger = logger;
		}

		public async Task<CheckResetResult> CheckIfResetHappened()
		{
			(var isResetTimestampRedoutSuccessful, var resetTimestamp) = await GetResetTimestamp();

			if (!isResetTimestampRedoutSuccessful)
			{
				return new CheckResetResult(false, false);
			}

			var lastKnownResetTimestamp = await _configurationService.GetConfiguration(Wellbeing.Data.DeviceReadout.ConfigurationKeys.LatestDataLoggingReset);
			var lastKnownLongTermActivityWriteTimestamp =
				await _configurationService.GetConfiguration(Component.Wellbeing.Contracts.ConfigurationKeys.PreviousEstimationDate);
			// default(DateTime) stands for a key that was never written. If either stored value is
			// missing, the result is initialization, whatever the device timestamp says.
			if(lastKnownResetTimestamp == default || lastKnownLongTermActivityWriteTimestamp == default)
			{
				_logger.LogDebug("Data Logging initialization detected!");
				return new CheckResetResult(false, true, resetTimestamp);
			}
			// An equal or older device timestamp counts as no change. For example, stored and
			// read-out values that are the same return (false, false).
			if (resetTimestamp > lastKnownResetTimestamp)
			{
				_logger.LogDebug($"Read out reset timestamp {resetTimestamp:s} is newer than the last known reset timestamp {lastKnownResetTimestamp:s}");
				return new CheckResetResult(true, false, resetTimestamp);
			}

			return new CheckResetResult(false, false);
		}

		private async Task<(bool, DateTime?)> GetResetTimestamp()
		{
			var hearingSystem = _bleHearingSystemProvider.BleHearingSystem;
			// The readout side is fetched again for the timestamp request below, so GetReadoutSide
			// is called twice per check.
			if (hearingSystem == null || hearingSystem.DeviceState().GetConnectionStatus(await hearingSystem.Wellbeing().GetReadoutSide()) != ConnectionStatus.Connected)
			{
				return (false, default);
			}

			var timestampSeconds =
				await hearingSystem.Wellbeing().GetDataLoggingResetTimeStampAsync(await hearingSystem.Wellbeing().GetReadoutSide(), CancellationToken.None);
			// The device value is taken as seconds since the Unix epoch and converted to a UTC
			// DateTime, matching the UTC value stored as LatestDataLoggingReset.
			var timestamp = DateTimeOffset.FromUnixTimeSeconds((uint)timestampSeconds).UtcDateTime;

			return (true, timestamp);
		}
	}
}
