/*
 * Builds, once per instance, a fixed set of standard dialog nodes that a chat falls back on. These
 * are the error nodes, the choices offered after a backend solution or no-solution result, and the
 * nodes that end, leave, retry or restart the chat. Nodes are wired together through Children
 * lists filled from this factory's properties, so the constructor must create children before the
 * nodes that list them. EvaluatePredicate decides from the ChatContext and the node given as p
 * whether a node applies. ProcessPredicate runs the node's effect: tracking an event, writing
 * ContextState["SolutionAction"], or calling context callbacks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.DigitalAssistant.Chat;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Services;
using Component.DigitalAssistant.Utils;
using Component.Domain.Model;

namespace Component.DigitalAssistant.Models
{
    public class NodeFactory
    {
        /// <summary>
        /// Public so other code can match this node by Name; it is the only node name here held in
        /// a constant.
        /// </summary>
        public const string NoBluetoothNodeName = "HiNotConnected";

        /// <summary>
        /// Category of every tracking event this factory sends.
        /// </summary>
        private const string DataTrackingCategory = "DigitalAssistant";

        private readonly IChatFacade _chatFacade;
        private readonly StandardNodeTexts _standardNodeTexts;
        private readonly ILogAdapter _logger;
        private readonly INoSolutionHandler _noSolutionHandler;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly IChatContentHandler _chatContentHandler;

        public virtual DigitalAssistantNode WhatElseNode { get; }
        public virtual DigitalAssistantNode ThatsItForNow { get; }
        public virtual DigitalAssistantNode OptimizeSolution { get; set; }
        public virtual DigitalAssistantNode BackendFailedNode { get; }
        public virtual DigitalAssistantNode SeeYouLaterNode { get; }
        public virtual DigitalAssistantNode RetryNode { get; }
        public virtual DigitalAssistantNode TryLaterNode { get; }
        public virtual DigitalAssistantNode NoBluetoothNode { get; }
        public virtual DigitalAssistantNode InvalidFirmwareNode { get; }
        public virtual DigitalAssistantNode NoInternetNode { get; }
        public virtual DigitalAssistantNode KeepSolutionNode { get; }
        public virtual DigitalAssistantNode BackendNoSolutionNode { get; }
        public virtual DigitalAssistantNode BackendSolutionNode { get; }
        public virtual DigitalAssistantNode UndoSolutionNode { get; }
        public virtual DigitalAssistantNode ShouldExecuteNoSolutionActionNode { get; }
        public virtual DigitalAssistantNode TryAnotherSolution { get; }
        public virtual DigitalAssistantNode LeaveChat { get; }
        public virtual DigitalAssistantNode RestartConversation { get; }
        /// <summary>
        /// Each holds one text taken from StandardNodeTexts at construction; the internal setters
        /// let code in this assembly replace the lists.
        /// </summary>
        public virtual List<string> UndoText { get; internal set; }
        public virtual List<string> UndoTextNoFurtherSolution { get; internal set; }
        public virtual DigitalAssistantNode ExecuteNoSolutionActionNode { get; }
        public virtual DigitalAssistantNode DoNotExecuteNoSolutionActionNode { get; }
        public virtual DigitalAssistantNode ShouldExecuteStreamingTypeChangeNode { get; }
        public virtual DigitalAssistantNode ShouldExecuteStreamingStoppedNode { get; }

        public NodeFactory(IChatFacade chatFacade, IChatContentHandler chatContentHandler, StandardNodeTexts standardNodeTexts, ILogAdapter logger, INoSolutionHandler noSolutionHandler, IDataTrackingService dataTrackingService)
        {
            UndoText = new List<string> { standardNodeTexts.RevertedSettings };
            UndoTextNoFurtherSolution = new List<string> { standardNodeTexts.UndoSettingsNoFurtherSolution };
            _chatContentHandler = chatContentHandler;
            _chatFacade = chatFacade;
            _standardNodeTexts = standardNodeTexts;
            _logger = logger;
            _noSolutionHandler = noSolutionHandler;
            _dataTrackingService = dataTrackingService;

            // Order matters: each Children list copies property values at creation, so a node
            // built before its children would hold null entries. For example, SeeYouLaterNode
            // needs LeaveChat and RestartConversation, and TryLaterNode needs SeeYouLaterNode.
            LeaveChat = CreateLeaveChatNode();
            RestartConversation = CreateRestartConversationNode();
            SeeYouLaterNode = CreateSeeYouLaterNode();
            RetryNode = CreateRetryNode();
            TryLaterNode = CreateTryLaterNode();
            // Company is read while the nodes are built, so the end-of-conversation and error
            // behaviour chosen for it is fixed for this factory's lifetime.
            ThatsItForNow = CreateThatsItForNowNode(chatContentHandler.Company);
            NoInternetNode = CreateNoInternetNode(chatContentHandler);
            NoBluetoothNode = CreateNoBluetoothNode(chatContentHandler);
            InvalidFirmwareNode = CreateInvalidFirmwareNode(chatContentHandler);
            BackendFailedNode = CreateBackendFailedNode(chatContentHandler);
            // WhatElseNode must precede every node that lists it:
            // DoNotExecuteNoSolutionActionNode, KeepSolutionNode, BackendNoSolutionNode and
            // BackendSolutionNode.
            WhatElseNode = CreateWhatElseNode();
            KeepSolutionNode = CreateKeepSolutionNode();
            UndoSolutionNode = CreateUndoSolutionNode();
            TryAnotherSolution = CreateTryAnotherSolution();
            OptimizeSolution = CreateOptimizeSolution();
            ExecuteNoSolutionActionNode = CreateExecuteNoSolutionActionNode();
            DoNotExecuteNoSolutionActionNode = CreateDoNotExecuteNoSolutionActionNode();
            // Needs both answer nodes created on the two lines above as its children.
            ShouldExecuteNoSolutionActionNode = CreateShouldExecuteNoSolutionActionNode();
            BackendNoSolutionNode = CreateBackendNoSolutionNode();
            // BackendSolutionNode must follow the six nodes it lists, all created above.
            BackendSolutionNode = CreateBackendSolutionNode();
            ShouldExecuteStreamingTypeChangeNode = CreateShouldExecuteStreamingTypeChangeNode(chatContentHandler);
            ShouldExecuteStreamingStoppedNode = CreateShouldExecuteStreamingStoppedNode(chatContentHandler);
        }

        /// <summary>
        /// The "No" answer records that the no-solution action was declined, then continues to
        /// WhatElseNode.
        /// </summary>
        private DigitalAssistantNode CreateDoNotExecuteNoSolutionActionNode()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "DoNotExecuteNoSolutionAction",
                SelectionText = _standardNodeTexts.No,
                Children = new List<DigitalAssistantNode> { WhatElseNode },
                ProcessPredicate = c =>
                {
                    _dataTrackingService.TrackEvent(
                        new DataTrackingEvent(DataTrackingCategory)
                            .Add(DataTrackingFieldNames.DigitalAssistantConnectToTelecareUsed, false));

                    return Task.FromResult(true);
                }
            };
        }

        /// <summary>
        /// The "Yes" answer records the action as used, leaves the chat, and then hands the problem
        /// statement to the no-solution handler; it has no children and returns false.
        /// </summary>
        private DigitalAssistantNode CreateExecuteNoSolutionActionNode()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "ExecuteNoSolutionAction",
                SelectionText = _standardNodeTexts.Yes,
                ProcessPredicate = c =>
                {
                    _dataTrackingService.TrackEvent(
                        new DataTrackingEvent(DataTrackingCategory)
                            .Add(DataTrackingFieldNames.DigitalAssistantConnectToTelecareUsed, true));

                    // Each ?.Invoke here is skipped when no callback or action is assigned.
                    c.LeaveChat?.Invoke();
                    // Joins the two parts of the problem statement with an arrow; for example,
                    // items "Feedback" and "Whistling" give "Feedback -> Whistling".
                    var reportStatement = c.ProblemStatement.Item1 + " -> " + c.ProblemStatement.Item2;
                    _noSolutionHandler.NoSolutionAction?.Invoke(reportStatement);
                    return Task.FromResult(false);
                }
            };
        }

        /// <summary>
        /// Applies only while the handler's ShouldUseNoSolutionAction is true.
        /// </summary>
        private DigitalAssistantNode CreateShouldExecuteNoSolutionActionNode()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "ShouldExecuteNoSolutionAction",
                DisplayText = new List<string> {_standardNodeTexts.DecideOnExecutingNoSolutionAction},
                Children = new List<DigitalAssistantNode>
                {
                    ExecuteNoSolutionActionNode,
                    DoNotExecuteNoSolutionActionNode
                },
                EvaluatePredicate = (c, p) => Task.FromResult(_noSolutionHandler.ShouldUseNoSolutionAction),
                ProcessPredicate = c =>
                {
                    // Processing records that the action was offered, with an empty value; the two
                    // answer nodes record true or false separately.
                    _dataTrackingService.TrackEvent(
                        new DataTrackingEvent(DataTrackingCategory)
                            .Add(DataTrackingFieldNames.DigitalAssistantConnectToTelecareOffered, string.Empty));

                    return Task.FromResult(true);
                }
            };
        }

        /// <summary>
        /// Calls the context's LeaveChat callback when one is set and returns false, like the other
        /// nodes here that leave, restart or retry the chat.
        /// </summary>
        private DigitalAssistantNode CreateLeaveChatNode()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "LeaveChat",
                SelectionText = _standardNodeTexts.LeaveChat,
                ProcessPredicate = c =>
                {
                    c.LeaveChat?.Invoke();
                    return Task.FromResult(false);
                }
            };
        }

        /// <summary>
        /// Offers restart or leave. SetErrorProperties replaces the predicate set here, but the
        /// tracked name stays "StreamingTypeChange" in both of its branches.
        /// </summary>
        private DigitalAssistantNode CreateShouldExecuteStreamingTypeChangeNode(IChatContentHandler chatContentHandler)
        {
            var node = new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "StreamingTypeChange",
                DisplayText = new List<string>() { _standardNodeTexts.StreamingTypeChange },
                Children = new List<DigitalAssistantNode>
                {
                    RestartConversation,
                    LeaveChat
                },
                ProcessPredicate = InvokeDataCollection("StreamingTypeChange")
            };

            return SetErrorProperties(chatContentHandler, node);
        }

        /// <summary>
        /// Builds a ProcessPredicate that starts error tracking without awaiting it and reports
        /// true at once, so node processing never waits on CanSendDataCollection or the tracking
        /// call.
        /// </summary>
        private Func<ChatContext, Task<bool>> InvokeDataCollection(string nodeName)
        {
            return chatContext =>
            {
                _ = InvokeDataCollectionWhenErrorOccurs(chatContext, nodeName);
                return Task.FromResult(true);
            };
        }

        /// <summary>
        /// Same shape as the streaming type change node, under the name "StreamingStopped".
        /// </summary>
        private DigitalAssistantNode CreateShouldExecuteStreamingStoppedNode(IChatContentHandler chatContentHandler)
        {
            var node = new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "StreamingStopped",
                DisplayText = new List<string>() { _standardNodeTexts.StreamingStopped },
                Children = new List<DigitalAssistantNode>
                {
                    RestartConversation,
                    LeaveChat
                },
                ProcessPredicate = InvokeDataCollection("StreamingStopped")
            };
            return SetErrorProperties(chatContentHandler, node);
        }

        private DigitalAssistantNode CreateRestartConversationNode()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "RestartConversation",
                SelectionText = _standardNodeTexts.RestartConversation,
                ProcessPredicate = async c =>
                {
                    c.RestartConversation?.Invoke();
                    // The node's task completes 2 seconds after the restart callback, so whoever
                    // awaits processing waits that long before getting false.
                    await Task.Delay(2000);
                    return false;
                }
            };
        }

        /// <summary>
        /// Applies when IsInternetAvailable yields false; in DigitalAssistantChatContext that is a
        /// false Ping result. Its only way on is RetryNode.
        /// </summary>
        private DigitalAssistantNode CreateNoInternetNode(IChatContentHandler chatContentHandler)
        {
            var node = new DigitalAssistantNode(_chatFacade, _logger)
            {
                IsException = true,
                Name = "NoInternet",
                DisplayText = new List<string> { _standardNodeTexts.NoInternet },
                EvaluatePredicate = async (c, p) => !await c.IsInternetAvailable(),
                Children = new List<DigitalAssistantNode> { RetryNode }
            };

            return SetErrorProperties(chatContentHandler, node);
        }

        /// <summary>
        /// Applies when IsHearingAidConnected yields false, and it uses the public constant as its
        /// Name.
        /// </summary>
        private DigitalAssistantNode CreateNoBluetoothNode(IChatContentHandler chatContentHandler)
        {
            var node = new DigitalAssistantNode(_chatFacade, _logger)
            {
                IsException = true,
                Name = NoBluetoothNodeName,
                DisplayText = new List<string> { _standardNodeTexts.HiNotConnected },
                EvaluatePredicate = async (c, p) => !await c.IsHearingAidConnected(),
                Children = new List<DigitalAssistantNode> { RetryNode }
            };

            return SetErrorProperties(chatContentHandler, node);
        }

        /// <summary>
        /// No EvaluatePredicate is set here, and LeaveChat is its only child.
        /// </summary>
        private DigitalAssistantNode CreateInvalidFirmwareNode(IChatContentHandler chatContentHandler)
        {
            var node = new DigitalAssistantNode(_chatFacade, _logger)
            {
                IsException = true,
                Name = "InvalidFirmware",
                DisplayText = new List<string> { _standardNodeTexts.InvalidFirmware },
                Children = new List<DigitalAssistantNode> { LeaveChat }
            };

            return SetErrorProperties(chatContentHandler, node);
        }

        /// <summary>
        /// Offered only after an Undo when the response says another solution exists; processing
        /// records "Other" in ContextState["SolutionAction"].
        /// </summary>
        private DigitalAssistantNode CreateTryAnotherSolution()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "TryOtherSolution",
                SelectionText = _standardNodeTexts.TryOtherSolution,
                EvaluatePredicate = (c, p) =>
                    Task.FromResult(c.MlResponse.IsOtherSolutionAvailable && c.MlResponse.SolutionAction == SolutionAction.Undo),
                ProcessPredicate = c =>
                {
                    c.ContextState["SolutionAction"] = SolutionAction.Other.ToString();
                    return Task.FromResult(true);
                }
            };
        }

        /// <summary>
        /// Offered when the response is optimizable and the last action was not Undo; processing
        /// records "More".
        /// </summary>
        private DigitalAssistantNode CreateOptimizeSolution()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "ImproveFurther",
                SelectionText = _standardNodeTexts.ImproveFurther,
                EvaluatePredicate = (c, p) => 
                    Task.FromResult(c.MlResponse.IsOptimizable && c.MlResponse.SolutionAction != SolutionAction.Undo),
                ProcessPredicate = c =>
                {
                    c.ContextState["SolutionAction"] = SolutionAction.More.ToString();
                    return Task.FromResult(true);
                }
            };
        }

        /// <summary>
        /// Keep and Undo share one condition: both are offered only while the last action is
        /// neither Keep nor Undo. For example, with action More both show, and after Keep or Undo
        /// neither does.
        /// </summary>
        private DigitalAssistantNode CreateKeepSolutionNode()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "KeepSettings",
                SelectionText = _standardNodeTexts.KeepSettings,
                Children = new List<DigitalAssistantNode> { WhatElseNode },
                EvaluatePredicate = (c, p) =>
                    Task.FromResult(c.MlResponse.SolutionAction != SolutionAction.Keep && c.MlResponse.SolutionAction != SolutionAction.Undo),
                ProcessPredicate = c =>
                {
                    c.ContextState["SolutionAction"] = SolutionAction.Keep.ToString();
                    return Task.FromResult(true);
                }
            };
        }

        /// <summary>
        /// Unlike KeepSolutionNode, it lists no children; processing records "Undo".
        /// </summary>
        private DigitalAssistantNode CreateUndoSolutionNode()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "UndoSettings",
                SelectionText = _standardNodeTexts.UndoSettings,
                EvaluatePredicate = (c, p) => 
                    Task.FromResult(c.MlResponse.SolutionAction != SolutionAction.Keep && c.MlResponse.SolutionAction != SolutionAction.Undo),
                ProcessPredicate = c =>
                {
                    c.ContextState["SolutionAction"] = SolutionAction.Undo.ToString();
                    return Task.FromResult(true);
                }
            };
        }

        /// <summary>
        /// No EvaluatePredicate is set here; it offers retrying or trying later.
        /// </summary>
        private DigitalAssistantNode CreateBackendFailedNode(IChatContentHandler chatContentHandler)
        {
            var node = new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "BackendFailed",
                IsException = true,
                DisplayText = new List<string> { _standardNodeTexts.BackendFailed },
                Children = new List<DigitalAssistantNode> { RetryNode, TryLaterNode }
            };

            return SetErrorProperties(chatContentHandler, node);
        }

        /// <summary>
        /// Its two children's predicates are exact opposites: ShouldUseNoSolutionAction true
        /// selects ShouldExecuteNoSolutionActionNode, and false selects WhatElseNode, because
        /// WhatElse checks for this node as p.
        /// </summary>
        private DigitalAssistantNode CreateBackendNoSolutionNode()
        {
            var children = new List<DigitalAssistantNode>
            {
                ShouldExecuteNoSolutionActionNode,
                WhatElseNode
            };

            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "NoSolution",
                IsException = false,
                Children = children,
                State = new Dictionary<string, string> { { DigitalAssistantNode.StateStyle, "mainStyle" } }
            };
        }

        /// <summary>
        /// The children's EvaluatePredicates filter them. For example, after an Undo with
        /// IsOtherSolutionAvailable true, Keep, Undo and ImproveFurther drop out and
        /// TryOtherSolution applies.
        /// </summary>
        private DigitalAssistantNode CreateBackendSolutionNode()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "Solution",
                Children = new List<DigitalAssistantNode>
                {
                    KeepSolutionNode,
                    UndoSolutionNode,
                    TryAnotherSolution,
                    OptimizeSolution,
                    WhatElseNode,
                    ThatsItForNow
                }
            };
        }

        private DigitalAssistantNode CreateThatsItForNowNode(Company company)
        {
            var node = new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "EndConversation",
                SelectionText = _standardNodeTexts.EndConversation,
                EvaluatePredicate = async (c, p) =>
                {
                    if (p == WhatElseNode || p.State.ContainsKey("BackToBeginning"))
                    {
                        return true;
                    }

                    // Otherwise it applies only after an Undo, and then only if WhatElse doesn't
                    // apply or another solution exists. For example, Undo with no other solution
                    // and p not BackendNoSolutionNode gives WhatElse true, so this yields false.
                    return c.MlResponse.SolutionAction == SolutionAction.Undo && (!(await WhatElseNode.EvaluatePredicate(c, p)) ||
                                                                                  c.MlResponse.IsOtherSolutionAvailable);
                }
            };

            // For Resound the node only leads on to SeeYouLaterNode and gets no ProcessPredicate
            // here; for other companies it ends the chat itself in the predicate below.
            if (company == Company.Resound)
            {
                node.Children = new List<DigitalAssistantNode> { SeeYouLaterNode };
                return node;
            }

            node.ProcessPredicate = c =>
            {
                // Clears ContextState before marking the end and leaving, and returns false.
                c.ContextState.Clear();
                c.MarkEndOfConversation();
                c.LeaveChat?.Invoke();
                return Task.FromResult(false);
            };
            return node;
        }

        /// <summary>
        /// Whether it applies depends on p: under BackendNoSolutionNode it applies only when the
        /// no-solution action is not used; otherwise the check below decides.
        /// </summary>
        private DigitalAssistantNode CreateWhatElseNode()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "WhatElse",
                DisplayText = new List<string> { _standardNodeTexts.WhatElse },
                EvaluatePredicate = (c, p) =>
                {
                    if (p == BackendNoSolutionNode)
                    {
                        return Task.FromResult(!_noSolutionHandler.ShouldUseNoSolutionAction);
                    }

                    // For example, new settings with action More give false and with Keep give
                    // true; a response without new settings always gets true.
                    if (c.MlResponse.Solution.HasNewSettings()
                    ) //this show node should only be visible with tweaks to the sound/solution, otherwise there cannot be further tweaks with subsequent usage of the assistant
                    {
                        return Task.FromResult(c.MlResponse.SolutionAction == SolutionAction.Keep ||
                                               c.MlResponse.SolutionAction == SolutionAction.Undo);
                    }

                    return Task.FromResult(true);
                }
            };
        }

        private DigitalAssistantNode CreateRetryNode()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "Retry",
                SelectionText = _standardNodeTexts.Retry,
                ProcessPredicate = async c =>
                {
                    // Processes the context's RetryPoint again with the same context and returns
                    // false; RetryPoint must be set, and SeeYouLaterNode's reset leaves it null.
                    await c.RetryPoint.Process(c);
                    return false;
                }
            };
        }

        /// <summary>
        /// Only a step towards SeeYouLaterNode, with no predicates of its own.
        /// </summary>
        private DigitalAssistantNode CreateTryLaterNode()
        {
            return new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "TryLater",
                SelectionText = _standardNodeTexts.TryLater,
                Children = new List<DigitalAssistantNode> { SeeYouLaterNode }
            };
        }

        private DigitalAssistantNode CreateSeeYouLaterNode()
        {
            var node = new DigitalAssistantNode(_chatFacade, _logger)
            {
                Name = "SeeYou",
                DisplayText = new List<string> { _standardNodeTexts.SeeYou },
                Children = new List<DigitalAssistantNode>
                {
                    LeaveChat,
                    RestartConversation
                },
                ProcessPredicate = c =>
                {
                    // Drops backend state, response, retry point and ContextState, then marks the
                    // end if a callback is set, and returns true.
                    c.BackendState = null;
                    c.ContextState.Clear();
                    c.MlResponse = null;
                    c.RetryPoint = null;
                    c.MarkEndOfConversation?.Invoke(); 
                    return Task.FromResult(true);
                }
            };

            return node;
        }

        /// <summary>
        /// Always replaces node.ProcessPredicate, so any predicate set earlier is lost. For
        /// Syrora it also sets the error style and icon and clears the active session before
        /// tracking.
        /// </summary>
        private DigitalAssistantNode SetErrorProperties(IChatContentHandler chatContentHandler, DigitalAssistantNode node)
        {
            // Company is checked once, when the node is built.
            if (chatContentHandler.Company == Company.Syrora)
            {
                // Syrora error nodes carry the exception style and an inline icon whose encoded
                // SVG goes into ContentUrl.
                var errorSvg = InlineContentEncoderService.GetBase64UrlEncodedSvgResource("icon-error");
                node.State = new Dictionary<string, string> { [DigitalAssistantNode.StateStyle] = "exceptionStyle" };
                node.ContentType = "InlineTextIcon";
                node.ContentUrl = errorSvg;

                node.ProcessPredicate = async c =>
                {
                    // The session clear is awaited before tracking starts; the tracking itself is
                    // not awaited.
                    await chatContentHandler.ClearActiveSession();
                    _ = InvokeDataCollectionWhenErrorOccurs(c, node.Name);
                    return true;
                };
            }
            else
            {
                // node.Name is passed now, for example "NoInternet", so a later rename of the node
                // does not change the tracked name.
                node.ProcessPredicate = InvokeDataCollection(node.Name);
            }

            return node;
        }

        /// <summary>
        /// Sends nothing unless the content handler allows data collection; the event records the
        /// error node's name and the session id as text.
        /// </summary>
        private async Task InvokeDataCollectionWhenErrorOccurs(ChatContext context, string errorNode)
        {
            if (await _chatContentHandler.CanSendDataCollection())
            {
                var dataTrackingEvent =  new DataTrackingEvent(DataTrackingCategory)
                    .Add(DataTrackingFieldNames.DigitalAssistantError, errorNode)
                    .Add(DataTrackingFieldNames.DigitalAssistantChatSessionId, context.ChatSessionId.ToString());
                _dataTrackingService.TrackEvent(dataTrackingEvent);
            }
        }
    }
}
