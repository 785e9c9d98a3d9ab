/*
 * Exposes one flag telling a content view whether the lease has expired. Init reads the stored
 * payment state once for the starting value. The ConfigurationChanged subscription made in the
 * constructor keeps the flag in step with later writes of that key, so both are needed: the
 * handler only reacts to changes.
 */
using System;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAsAService.Utils;

namespace Component.HearingAsAService.ViewModels.ContentViews
{
    public class LicenseStatusViewModel : ViewModelBase
    {
        private readonly IConfigurationService _configurationService;
        private bool _shouldShowHaaSLeaseExpired;

        public LicenseStatusViewModel(
            IUiThreadService uiThreadService,
            IConfigurationService configurationService) : base(uiThreadService)
        {
            _configurationService = configurationService;
            _configurationService.ConfigurationChanged += OnConfigurationChanged;
        }

        public bool ShouldShowHaaSLeaseExpired
        {
            get => _shouldShowHaaSLeaseExpired;
            set => SetValue(ref _shouldShowHaaSLeaseExpired, value);
        }

        public async Task Init()
        {
            var paymentState = await _configurationService.GetConfiguration<PaymentState>(ConfigurationKeys.CurrentPaymentState);
            ShouldShowHaaSLeaseExpired = paymentState == PaymentState.Expired;
        }

        private void OnConfigurationChanged(object sender, ConfigurationChangedEventArgs e)
        {
            // Changes that do not carry the payment-state key leave the flag as it was.
            if (e.TryGetValue(ConfigurationKeys.CurrentPaymentState, out PaymentState paymentState))
            {
                ShouldShowHaaSLeaseExpired = paymentState == PaymentState.Expired;
            }
        }
    }
}
