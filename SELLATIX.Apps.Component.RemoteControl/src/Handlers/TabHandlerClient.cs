/*
 * Entry of the tab rule chain, which links directional hearing, streaming, sound balance, tinnitus
 * and volume in that order. Each rule overwrites the shared tab, so the last visible one wins:
 * with streaming and tinnitus visible and volume hidden, the result is Tinnitus.
 */
namespace SELLATIX.Apps.Component.RemoteControl.Handlers
{
    internal class TabHandlerClient : TabHandler
    {
        internal TabHandlerClient()
        {
            var directionalHearingTabHandler = new DirectionalHearingTabHandler();
            SetSuccessorRule(directionalHearingTabHandler);

            var streamingTabHandler = new StreamingTabHandler();
            directionalHearingTabHandler.SetSuccessorRule(streamingTabHandler);

            var soundBalanceTabHandler = new SoundBalanceTabHandler();
            streamingTabHandler.SetSuccessorRule(soundBalanceTabHandler);

            var tinnitusTabHandler = new TinnitusTabHandler();
            soundBalanceTabHandler.SetSuccessorRule(tinnitusTabHandler);

            var volumeTabHandler = new VolumeTabHandler();
            tinnitusTabHandler.SetSuccessorRule(volumeTabHandler);
        }
    }
}
