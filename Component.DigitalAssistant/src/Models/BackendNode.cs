/*
 * Runs the step of the assistant's conversation that asks the ML backend for a hearing-setting
 * solution and sends the chat on to the next node. ProcessNode, installed as the node's predicate,
 * first checks for a streaming-source change. It then sets the chat style and waiting animation,
 * loads the hearing-instrument context, turns away missing or outdated devices, and points the
 * follow-up nodes back to this node before requesting a solution. ProcessChatContext applies the
 * response through SaveSettings according to its SolutionAction. It then hands over to the
 * solution, no-solution, failure or streaming nodes; every branch of ProcessNode returns false.
 */
namespace Component.DigitalAssistant.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Component.DigitalAssistant.Services;
    using Component.DigitalAssistant.Utils;
    using Component.DigitalAssistant.Wrapper.Model;

    using Newtonsoft.Json;

    public class BackendNode : DigitalAssistantNode
    {
        /// <summary>
        /// Minimum ruleset version used when neither side reports the D12 revision; it is compared
        /// using System.Version ordering in HasOutDatedFapiRulesetVersion.
        /// </summary>
        public const string MinimalFapiRulesetVersionD11 = "12.0.295.1";
        /// <summary>
        /// Minimum used instead when either side's version has the revision
        /// FapiRulesetVersionRevisionD12.
        /// </summary>
        public const string MinimalFapiRulesetVersionD12 = "0.0.0.2";
        /// <summary>
        /// Fourth component of a System.Version that selects the D12 minimum, e.g. a side reporting
        /// x.y.z.2.
        /// </summary>
        private const int FapiRulesetVersionRevisionD12 = 2;

        private readonly NodeFactory _nodeFactory;

        private readonly MlBackendService _mlBackendService;

        private readonly DigitalAssistantNode _treeRootNode;

        /// <summary>
        /// Given to KeepSolutionNode as its display text on every ProcessNode run.
        /// </summary>
        private readonly List<string> _displayTextKeep;

        /// <summary>
        /// Text saved with the First action and with None or any unlisted action.
        /// </summary>
        private readonly List<string> _displayTextSolution;

        /// <summary>
        /// Given to BackendNoSolutionNode as its display text on every ProcessNode run.
        /// </summary>
        private readonly List<string> _displayTextNoSolution;

        /// <summary>
        /// Text saved with the More action.
        /// </summary>
        private readonly List<string> _displayTextOptimize;

        /// <summary>
        /// Text saved with the Other action.
        /// </summary>
        private readonly List<string> _displayTextOtherSolution;

        /// <summary>
        /// Passed, together with _processingText, to every SaveSettings call.
        /// </summary>
        private readonly string _processingTitle;

        private readonly string _processingText;

        /// <summary>
        /// Refreshed on each ProcessNode run; the firmware check and the MlRequest both use this
        /// value.
        /// </summary>
        private ContextInformation _hiContext;

        public BackendNode(
            IChatFacade chatFacade,
            NodeFactory nodeFactory,
            MlBackendService mlBackendService,
            DigitalAssistantNode treeRootNode,
            List<string> displayTextKeep,
            List<string> displayTextSolution,
            List<string> displayTextNoSolution,
            List<string> displayTextOptimize,
            List<string> displayTextOtherSolution,
            string processingTitle,
            string processingText,
            string name,
            ILogAdapter logger)
            : base(chatFacade, logger)
        {
            _nodeFactory = nodeFactory;
            _mlBackendService = mlBackendService;
            _treeRootNode = treeRootNode;
            _displayTextSolution = displayTextSolution;
            _displayTextKeep = displayTextKeep;
            _displayTextNoSolution = displayTextNoSolution;
            _displayTextOptimize = displayTextOptimize;
            _displayTextOtherSolution = displayTextOtherSolution;
            _processingTitle = processingTitle;
            _processingText = processingText;
            Name = name;

            // The node is marked as a retry point, and ProcessNode becomes its predicate; the
            // retry point's state supplies the style that ProcessNode reads.
            IsRetryPoint = true;
            ProcessPredicate = ProcessNode;
        }

        private async Task PreprocessChatContext(string solutionAction, string style)
        {
            // A string that doesn't parse leaves solution at the enum's default value, which then
            // goes through the same switch.
            Enum.TryParse(solutionAction, out SolutionAction solution);

            // None restores the style saved in the retry point's state and Keep returns to
            // mainStyle; every other action leaves the style unchanged.
            switch (solution)
            {
                case SolutionAction.None:
                    await _chatFacade.ChangeStyle(style);
                    break;
                case SolutionAction.Keep:
                    await _chatFacade.ChangeStyle("mainStyle");
                    break;
            }

            await PreprocessDisplayTextAndAnimation(solution);
        }

        private async Task PreprocessDisplayTextAndAnimation(SolutionAction solutionAction)
        {
            // This node's own text is shown only when it has one; the waiting animation, tagged
            // with the action, is added either way.
            if (DisplayText != null)
            {
                await ProcessDisplayText(this);
            }

            await _chatFacade.AddWaitingForBackendAnimation(solutionAction);
        }

        private async Task<bool> HasStreamingSourceChanged(ChatContext context)
        {
            // Without a stored StreamingSource entry there is nothing to compare against, so no
            // change is reported. Otherwise the stored string is compared with the ToString text
            // of the current source.
            if (context.ContextState.ContainsKey("StreamingSource"))
            {
                var streamingSource = await _chatFacade.GetStreamingSource();
                var streamingSourceHasChanged = streamingSource.ToString() != context.ContextState["StreamingSource"];
                _logger.DebugMessage($"HasStreamingSourceChanged {streamingSourceHasChanged}");
                return streamingSourceHasChanged;
            }

            return false;
        }

        private async Task<bool> ProcessNode(ChatContext context)
        {
            // Whether the key exists is read once and reused: GetSolutionAction falls back to None
            // without it, and ChangeSolutionActionFirst sets First only when it was absent.
            var solutionActionKeyAvailable = context.ContextState.ContainsKey("SolutionAction");

            var solutionAction = GetSolutionAction(context, solutionActionKeyAvailable);

            var style = string.Empty;

            // Style keeps its empty value when there is no retry point; it is only used for the
            // None action.
            context.RetryPoint?.State.TryGetValue(StateStyle, out style);

            // The streaming check runs before any style change or animation, so a changed source
            // diverts the conversation without a backend request.
            if (await CheckAudioStreamingChanged(context, solutionAction))
            {
                await HandleAudioStreamingModeChange(context);
                return false;
            }

            await PreprocessChatContext(solutionAction, style);

            // Done after preprocessing, so the style choice above still sees None while the
            // request built below carries First.
            ChangeSolutionActionFirst(context, solutionActionKeyAvailable);

            try
            {
                // A null context and an exception from the facade both lead to NoBluetoothNode.
                _hiContext = await _chatFacade.GetHiContext();

                if (_hiContext == null)
                {
                    await _nodeFactory.NoBluetoothNode.Process(context);
                    return false;
                }
            }
            catch (Exception)
            {
                _logger.DebugMessage("Error getting Hi Context");
                await _nodeFactory.NoBluetoothNode.Process(context);
                return false;
            }

            // The firmware check only applies while a hearing aid is connected.
            if (await context.IsHearingAidConnected() && HasOutDatedFapiRulesetVersion(_hiContext))
            {
                _logger.DebugMessage("Invalid firmware version");
                await _nodeFactory.InvalidFirmwareNode.Process(context);
                return false;
            }

            // The optimize, try-another, undo and keep nodes each get this node as their only
            // child, so choosing any of them leads back into this backend step.
            _nodeFactory.OptimizeSolution.Children = new List<DigitalAssistantNode> { this };
            _nodeFactory.TryAnotherSolution.Children = new List<DigitalAssistantNode> { this };
            _nodeFactory.UndoSolutionNode.Children = new List<DigitalAssistantNode> { this };
            _nodeFactory.KeepSolutionNode.Children = new List<DigitalAssistantNode> { this };
            _nodeFactory.BackendNoSolutionNode.DisplayText = _displayTextNoSolution;
            _nodeFactory.KeepSolutionNode.DisplayText = _displayTextKeep;

            // WhatElseNode is rebuilt on each run from the root's current children plus
            // ThatsItForNow; clearing first keeps entries from piling up across runs, and a null
            // root leaves only ThatsItForNow.
            _nodeFactory.WhatElseNode.Children.Clear();
            _nodeFactory.WhatElseNode.Children.AddRange(_treeRootNode?.Children ?? new List<DigitalAssistantNode>());
            _nodeFactory.WhatElseNode.Children.Add(_nodeFactory.ThatsItForNow);

            var mlRequest = new MlRequest
            {
                HiContext = _hiContext,
                ContextState = context.ContextState,
                BackendState = context.BackendState
            };

            // Internet is checked after the request is built but before the backend is called.
            if (!await context.IsInternetAvailable())
            {
                _logger.DebugMessage("No internet available");
                await _nodeFactory.NoInternetNode.Process(context);
                return false;
            }

            // The new response replaces the previous one on the context; GetMlSolutionAsync reads
            // the old value before the call.
            context.MlResponse = await GetMlSolutionAsync(context, mlRequest);
            await ProcessChatContext(context);
            return false;
        }

        private async Task<bool> CheckAudioStreamingChanged(ChatContext context, string solutionAction)
        {
            // The && short-circuits, so the streaming source is not queried while no hearing aid
            // is connected.
            var streamingSourceChanged = await context.IsHearingAidConnected() && await HasStreamingSourceChanged(context);
            return streamingSourceChanged && CheckIfSolutionActionIsKeepOrUndo(solutionAction);
        }

        private static bool CheckIfSolutionActionIsKeepOrUndo(string solutionAction)
        {
            // True when the action is neither Keep nor Undo, e.g. More or First; a source change
            // therefore diverts ProcessNode only for those actions.
            return (
                    !solutionAction.Equals(SolutionAction.Keep.ToString()) &&
                    !solutionAction.Equals(SolutionAction.Undo.ToString()));
        }

        private async Task HandleAudioStreamingModeChange(ChatContext context)
        {
            var streamingSource = await _chatFacade.GetStreamingSource();
            _logger.DebugMessage($"streaming source changed streamingSource {streamingSource}");

            // Telephone, TV and Audio count as a new streaming type and Unknown as a lost
            // connection; any other value is treated as streaming having stopped.
            if (streamingSource == StreamingSource.Telephone ||
                streamingSource == StreamingSource.TV ||
                streamingSource == StreamingSource.Audio)
            {
               await _nodeFactory.ShouldExecuteStreamingTypeChangeNode.Process(context);
            }
            else
            {
                if (streamingSource == StreamingSource.Unknown)
                {
                    await _nodeFactory.NoBluetoothNode.Process(context);
                }
                else
                {
                    _logger.DebugMessage("streaming stopped");
                    await _nodeFactory.ShouldExecuteStreamingStoppedNode.Process(context);
                }
            }
        }

        private string GetSolutionAction(ChatContext context, bool solutionActionKeyAvailable)
        {
            // Without the key the action is reported as None, which makes PreprocessChatContext
            // restore the retry point's style.
            return !solutionActionKeyAvailable 
                       ? SolutionAction.None.ToString()
                       : context.ContextState["SolutionAction"];
        }

        private static void ChangeSolutionActionFirst(ChatContext context, bool solutionActionKeyAvailable)
        {
            if (!solutionActionKeyAvailable)
            {
                // solution action key should be updated to "first" since style has been transitioned or he has accepted a greeting.
                context.ContextState["SolutionAction"] = SolutionAction.First.ToString();
            }
        }

        private async Task ProcessChatContext(ChatContext context)
        {
            // A null response means the backend call gave nothing usable, so the failure node
            // takes over.
            if (context.MlResponse == null)
            {
                _logger.DebugMessage("Failed to get MlSolution");
                await _nodeFactory.BackendFailedNode.Process(context);
                return;
            }

            // A response without new settings is only accepted when its action is Keep, and Keep
            // saves nothing.
            if (!context.MlResponse.Solution.HasNewSettings() && context.MlResponse.SolutionAction != SolutionAction.Keep)
            {
                _logger.DebugMessage("No Further solution available");
                await _nodeFactory.BackendNoSolutionNode.Process(context);
                return;
            }

            // The connection is checked again after the backend call, before any settings are
            // saved.
            if (!await context.IsHearingAidConnected())
            {
                _logger.DebugMessage("No Bluetooth connection available");
                await _nodeFactory.NoBluetoothNode.Process(context);
                return;
            }

            // Stored before the switch, so Keep, and Undo with no further solution, drop this key
            // again when they clear ContextState.
            context.ContextState["SolutionKey"] = GetAppliedSolution(context.MlResponse);
            _logger.DebugMessage($"Processing Solution action : {context.MlResponse.SolutionAction}");

            switch (context.MlResponse.SolutionAction)
            {
                case SolutionAction.First:
                {
                    /*
                     * SolutionAction.First is used whenever the real first solution is served or
                     * if it's the first overall solution this conversation:
                     *
                     * Example: "can you plane my car" - "No"
                     * "can you plane my car" -> first solution
                     * "No" -> no solution -> message "moving on to the next issue"
                     * "add optional" -> this is now the overall first solution.
                     *
                     * For this a respective prompt with a "first solution" action is sent to the backend
                     */
                    await _chatFacade.SaveSettings(context.MlResponse.Solution, _processingTitle, _processingText, _displayTextSolution, SolutionAction.First);
                }

                break;
                case SolutionAction.More:
                {
                    // more solution action has been clicked, 
                    await _chatFacade.SaveSettings(context.MlResponse.Solution, _processingTitle, _processingText, _displayTextOptimize, SolutionAction.More);
                }

                break;

                case SolutionAction.Other:
                {
                    // other solution action has been clicked
                    await _chatFacade.SaveSettings(context.MlResponse.Solution, _processingTitle, _processingText, _displayTextOtherSolution, SolutionAction.Other);
                }

                break;

                case SolutionAction.Undo:
                {
                    // Undo solution action has been clicked
                    var undoText = _nodeFactory.UndoText;

                    // When no other solution remains, the conversation state is cleared and the
                    // main style restored before the undone settings are saved with the
                    // no-further-solution text.
                    if (!context.MlResponse.IsOtherSolutionAvailable)
                    {
                        undoText = _nodeFactory.UndoTextNoFurtherSolution;
                        context.ContextState.Clear();
                        await _chatFacade.ChangeStyle("mainStyle");
                    }

                    await _chatFacade.SaveSettings(context.MlResponse.Solution, _processingTitle, _processingText, undoText, SolutionAction.Undo);
                }

                break;
                // Clearing ContextState also removes the SolutionAction and StreamingSource
                // entries, so the next run starts as None.
                case SolutionAction.Keep:
                {
                    // Keep Solution action has been clicked.
                    context.ContextState.Clear();
                }

                break;
                // None and any unlisted action use the general solution text but are saved with
                // the Keep action.
                case SolutionAction.None:
                default:
                {
                    // This is hard to test because it is most likely called from QA
                    await _chatFacade.SaveSettings(context.MlResponse.Solution, _processingTitle, _processingText, _displayTextSolution, SolutionAction.Keep);
                }

                break;
            }

            // The source is checked again after saving. After Keep the StreamingSource entry is
            // gone, so no change is reported and BackendSolutionNode runs.
            if (await HasStreamingSourceChanged(context))
            {
                await HandleAudioStreamingModeChange(context);
            }
            else
            {
                await _nodeFactory.BackendSolutionNode.Process(context);
            }
        }

        private async Task<MlResponse> GetMlSolutionAsync(ChatContext context, MlRequest mlRequest)
        {
            // Read before the caller overwrites the context's response.
            var previousMlResponse = context.MlResponse;
            var mlResponse = 
                await _mlBackendService.GetSolutionAsync(mlRequest);

            if (previousMlResponse == null)
            {
                return mlResponse;
            }

            // An Undo response takes IsOtherSolutionAvailable from the previous response, and that
            // flag decides between UndoText and UndoTextNoFurtherSolution in ProcessChatContext.
            if (mlResponse?.SolutionAction == SolutionAction.Undo)
            {
                // We need to store that we have received a more/other solution (if other solution is not available),
                // this information must be sent again when close button is clicked again and solution action is Undo.
                mlResponse.IsOtherSolutionAvailable = previousMlResponse.IsOtherSolutionAvailable;
            }

            return mlResponse;
        }

        private static bool HasOutDatedFapiRulesetVersion(ContextInformation hiContext)
        {
            var rulesetVersionZero = new Version("0.0.0.0");
            var leftValueExists = Version.TryParse(hiContext.DeviceInformationContext?.FapiRulesetVersion?.LeftHearingSystemValue ?? string.Empty, out var leftFapiVersion);
            var rightValueExists = Version.TryParse(hiContext.DeviceInformationContext?.FapiRulesetVersion?.RightHearingSystemValue ?? string.Empty, out var rightFapiVersion);

            var leftFapiRulesetAvailable = leftValueExists && leftFapiVersion > rulesetVersionZero;
            var rightFapiRulesetAvailable = rightValueExists && rightFapiVersion > rulesetVersionZero;

            var platformDependentMinimalFapiVersion =
                GetPlatformDependentMinimalRulesetVersion(leftFapiRulesetAvailable, rightFapiRulesetAvailable, leftFapiVersion, rightFapiVersion);

            return (leftFapiRulesetAvailable && leftFapiVersion < platformDependentMinimalFapiVersion) ||
                   (rightFapiRulesetAvailable && rightFapiVersion < platformDependentMinimalFapiVersion);
        }

        private static Version GetPlatformDependentMinimalRulesetVersion(
            bool leftValueExists,
            bool rightValueExists,
            Version leftFapiVersion,
            Version rightFapiVersion)
        {
            // The flags guard the Version objects, which are null when parsing failed; one side
            // with revision 2 switches both sides to the D12 minimum.
            if ((leftValueExists && leftFapiVersion.Revision == FapiRulesetVersionRevisionD12) ||
                (rightValueExists && rightFapiVersion.Revision == FapiRulesetVersionRevisionD12))
            {
                return new Version(MinimalFapiRulesetVersionD12);
            }

            return new Version(MinimalFapiRulesetVersionD11);
        }

        private static string GetAppliedSolution(MlResponse mlResponse)
        {
            if (mlResponse.Solution == null)
            {
                return string.Empty;
            }

            // BackendState is round-tripped through JSON, so its solution_key member can be read
            // dynamically whatever its runtime type.
            dynamic deserializedObject = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(mlResponse.Solution.BackendState));
            // Any failure while binding solution_key returns an empty key.
            try
            {
                return deserializedObject.solution_key;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
