/*
 * Declares home screen helpers: a cache of views keyed by string, and asynchronous support checks
 * for directional hearing, tinnitus, sound balance, streaming and CROS/BiCROS, which are the Tab
 * values other than Volume, plus the sound balance FeatureStatus.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Contracts.Models;
using SELLATIX.Apps.Component.RemoteControl.Enums;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface IHomeViewModelHelper
    {
        IDictionary<String, object> CachedViewList { get; }

        Task<bool> IsDirectionalHearingSupported();

        Task<bool> IsTinnitusSupported();

        Task<bool> IsSoundBalanceSupported();

        Task<FeatureStatus> GetSoundBalanceFeatureStatus();

        Task<bool> IsStreamingSupported();

        Task<bool> IsCrosBiCrosSupported();
    }
}
