/*
 * Keeps hearing system features by name, serves lookups and refreshes the features when the
 * connection comes up. The constructor subscribes to connection state changes. On
 * DeviceMainConnected, each registered BaseHearingSystemFeature is refreshed. A feature registered
 * while the state is anything other than Disconnected is refreshed right away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.Data.DeviceReadout.Interfaces.Utils;
using Component.Wellbeing.Data.DeviceReadout.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Utils
{
    public class HearingSystemFeatureRegistry : IHearingSystemFeatureService, IHearingSystemFeatureRegistry
    {
        private readonly IConnectionStateProvider _connectionStateProvider;
        private readonly IDictionary<string, IHearingSystemFeature> _hearingSystemFeatureList = new Dictionary<string, IHearingSystemFeature>();
        public HearingSystemFeatureRegistry(IConnectionStateProvider connectionStateProvider)
        {
            _connectionStateProvider = connectionStateProvider;
            _connectionStateProvider.ConnectionStateChanged += OnConnectionStateChanged;
        }

        private void OnConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            if (e.ConnectionState == ConnectionState.DeviceMainConnected)
            {
                // OfType skips entries that are not BaseHearingSystemFeature. Register only
                // accepts that type, so every registered feature matches.
                foreach (var hearingSystemFeature in _hearingSystemFeatureList.Values.OfType<BaseHearingSystemFeature>())
                {
                    hearingSystemFeature.Refresh();
                }
            }
        }

        public void Register(BaseHearingSystemFeature feature, string name)
        {
            // Dictionary.Add throws ArgumentException on a duplicate name, so each name can be
            // registered only once.
            _hearingSystemFeatureList.Add(name, feature);
            // Any state other than Disconnected counts here, not only DeviceMainConnected.
            if (_connectionStateProvider.ConnectionState != ConnectionState.Disconnected)
            {
                feature.Refresh(); // If a hearing system is connected when feature is registry feature is refreshed immediately  
            }
        }

        public Task<IHearingSystemFeature> GetHearingSystemFeature(string featureName)
        {
            if (_hearingSystemFeatureList.TryGetValue(featureName, out var feature))
            {
                return Task.FromResult(feature);
            }
            // Unknown names throw synchronously instead of returning a faulted task, so the
            // exception surfaces at the call itself, before any await.
            throw new ArgumentException($"HearingSystemFeature '{featureName}' is not registered.");
        }
    }
}
