/*
 * Builds a tree of DigitalAssistantNode objects from a flat list of NodeSource records that point
 * to their children by Id, and hangs it under a fixed root that also holds the factory's
 * no-internet and no-bluetooth nodes. CreateDialogRoot must run first, because it stores the
 * NodeFactory that the conversion methods read. Conversion is depth-first.
 * CreateDigitalAssistantNode reuses nodes already built for an Id, and
 * ConvertGraphToDigitalAssistantNode walks the children. Children named with the ML prefix become
 * BackendNode objects, and audio-streaming children are kept only when the hearing system reports
 * a streaming source. While nodes are built, the beginning node and the ending nodes are recorded
 * in fields. After the walk, the ending nodes are linked back to the beginning node's children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.DigitalAssistant.Models;
using Component.DigitalAssistant.Utils;
using Component.DigitalAssistant.Wrapper.Adapter;

namespace Component.DigitalAssistant.Services
{
    public class DialogEngineService
    {
        /// <summary>
        /// Matched as a prefix, so any source name starting with this text becomes a BackendNode.
        /// </summary>
        private const string MlCallbackNodeName = "CallMLBackend";

        private readonly IChatFacade _chatFacade;

        private readonly MlBackendService _mlBackendService;
        private readonly ILogAdapter _logger;
        private readonly IHearingSystemAdapter _hearingSystemAdapter;

        /// <summary>
        /// Null until CreateDialogRoot assigns it; the conversion methods dereference it for the
        /// factory's shared nodes.
        /// </summary>
        private NodeFactory _nodeFactory;
        /// <summary>
        /// Created once and marked as a retry point; CreateDialogRoot returns this same instance on
        /// every call.
        /// </summary>
        private readonly DigitalAssistantNode _treeRootNode;
        /// <summary>
        /// Nodes whose State has the BackToBeginning key; filled during conversion and given extra
        /// children afterwards. The list is kept across calls on the same instance.
        /// </summary>
        private readonly List<DigitalAssistantNode> _endingNodes = new List<DigitalAssistantNode>();
        /// <summary>
        /// Holds the last node created with a beginning name. A BackendNode gets the value current
        /// at the moment it is built, so it is null if no beginning node came earlier in
        /// depth-first order.
        /// </summary>
        private DigitalAssistantNode _beginningNode;

        public DialogEngineService(IChatFacade chatFacade, MlBackendService mlBackendService, ILogAdapter logger,
                                 IHearingSystemAdapter hearingSystemAdapter)
        {
            _chatFacade = chatFacade;
            _mlBackendService = mlBackendService;
            _logger = logger;
            _hearingSystemAdapter = hearingSystemAdapter;
            _treeRootNode = new DigitalAssistantNode(_chatFacade, _logger)
            {
                IsRetryPoint = true
            };
        }

        /// <summary>
        /// Lookup by source Id makes a node listed under several parents one shared object, and
        /// ends the recursion when the graph loops back.
        /// </summary>
        private async Task<DigitalAssistantNode> CreateDigitalAssistantNode(NodeSource parentNode, IReadOnlyCollection<NodeSource> nodes, IDictionary<string, DigitalAssistantNode> allNodes)
        {
            if (allNodes.TryGetValue(parentNode.Id, out var alreadygeneratedNode))
            {
                return alreadygeneratedNode;
            }
                // A null State becomes an empty dictionary so the BackToBeginning check cannot
                // fail on it.
                var newNode = new DigitalAssistantNode(_chatFacade, _logger)
                {
                    Name= parentNode.Name,
                    DisplayText= parentNode.DisplayText,
                    DisplayTextDetail = parentNode.DisplayTextDetail,
                    SelectionText= parentNode.SelectionText,
                    SelectionTextDetail = parentNode.SelectionTextDetail,
                    Children = new List<DigitalAssistantNode>(),
                    State= parentNode.State ?? new Dictionary<string, string>(),
                    ContentTitle = parentNode.ContentTitle,
                    ContentType = parentNode.ContentType,
                    ContentUrl = parentNode.ContentUrl,
                    PreviewUrl = parentNode.PreviewUrl
                };

                // Registered before its children are converted, so a child that links back to this
                // Id gets this unfinished node instead of recursing again.
                allNodes.Add(parentNode.Id, newNode);

                InitializeBeginningNode(newNode);

                InitializingEndingNodes(newNode);

                await ConvertGraphToDigitalAssistantNode(parentNode, nodes, allNodes, newNode);
            
            return newNode;
        }

        /// <summary>
        /// Children appear in source order. A child Id that has no source record makes First throw,
        /// and skipped streaming children leave no entry.
        /// </summary>
        private async Task ConvertGraphToDigitalAssistantNode(NodeSource parentNode, IReadOnlyCollection<NodeSource> nodes, IDictionary<string, DigitalAssistantNode> allNodes, DigitalAssistantNode newNode)
        {
            if (parentNode.Children != null)
            {
                foreach (var child in parentNode.Children)
                {
                    var currentChild = nodes.First(x => x.Id == child);
                    if (currentChild.Name.StartsWith(MlCallbackNodeName))
                    {
                        // BackendNode objects are not stored in allNodes, so every reference
                        // builds a new one, and the source record's own children are not
                        // converted.
                        var mlBackEndNode = new BackendNode(_chatFacade, _nodeFactory, _mlBackendService, _beginningNode,
                                                            currentChild.DisplayTextSolutionKept, currentChild.DisplayTextSolution,
                                                            currentChild.DisplayTextNoSolution, currentChild.DisplayTextSolutionFurther,
                                                            currentChild.DisplayTextOtherSolution, currentChild.ProcessingTitle,
                                                            currentChild.ProcessingText,currentChild.Name,_logger)
                        {
                            DisplayText = currentChild.DisplayText,
                            ContentType = currentChild.ContentType,
                            ContentUrl = currentChild.ContentUrl,
                        };
                        newNode.Children.Add(mlBackEndNode);
                    }
                    else
                    {
                        await AddChildrenNodes(nodes, allNodes, newNode, currentChild);
                    }
                }
            }
        }


        private async Task AddChildrenNodes(IReadOnlyCollection<NodeSource> nodes, IDictionary<string, DigitalAssistantNode> allNodes,
                                          DigitalAssistantNode newNode, NodeSource currentChild)
        {
            // Exact, case-sensitive string match: "True" or "1" take the ordinary path.
            if (currentChild.AudioStreamingNode == "true")
            {
                await CreateAudioStreamingNode(nodes, allNodes, newNode, currentChild);
            }
            else
            {
                var childNode = await CreateDigitalAssistantNode(currentChild,nodes,allNodes);
                newNode.Children.Add(childNode);
            }
        }

        private async Task CreateAudioStreamingNode(IReadOnlyCollection<NodeSource> nodes, IDictionary<string, DigitalAssistantNode> allNodes,
                                                  DigitalAssistantNode newNode, NodeSource currentChild)
        {
            // The adapter is queried once for each streaming child met during the walk.
            var source = await _hearingSystemAdapter.GetStreamingSource();
            _logger.DebugMessage($"[DA] streaming source from CreateAudioStreamingNode is:{source}");
            // With no usable source, the child is dropped and not registered, so its subtree is
            // built only if another non-streaming parent reaches it.
            switch (source)
            {
                case Wrapper.Model.StreamingSource.None:
                case Wrapper.Model.StreamingSource.Unknown:
                   break;
                default:
                    var audioStreamingNode = await CreateDigitalAssistantNode(currentChild, nodes, allNodes);
                    audioStreamingNode.AudioStreamingNode = true;
                    audioStreamingNode.StreamingAudioActiveText = currentChild.StreamingAudioActiveText;
                    audioStreamingNode.StreamingCallActiveText = currentChild.StreamingCallActiveText;
                    // These two factory nodes are appended after the children converted from the
                    // source.
                    audioStreamingNode.Children.Add(_nodeFactory.ShouldExecuteStreamingStoppedNode);
                    audioStreamingNode.Children.Add(_nodeFactory.NoBluetoothNode);
                    newNode.Children.Add(audioStreamingNode);
                    break;
            }
        }

        private void InitializingEndingNodes(DigitalAssistantNode newNode)
        {
            if (newNode.State.ContainsKey(BackToBeginningKey))
            {
                _endingNodes.Add(newNode);
            }
        }

        private void InitializeBeginningNode(DigitalAssistantNode newNode)
        {
            // Either name qualifies; if both occur, the one created later wins.
            if (newNode.Name == "StartAfterIntro" || newNode.Name == FullGraphRootNode)
            {
                _beginningNode = newNode;
            }
        }

        public const string HandlingRootNode = "Handling";
        public const string FullGraphRootNode = "DialogStart";
        public const string FullGraphWithIntro = "Introduction";

        public const string BackToBeginningKey = "BackToBeginning";
        public const string SolutionActionKey = "SolutionAction";
        public const string AppliedSolutionKey = "SolutionKey";

        /// <summary>
        /// Stores the factory, resets the root's children, converts the named root (or "ErrorNode"
        /// if the name is missing), links the ending nodes, and returns the shared root. It returns
        /// null when neither node exists or the list is null.
        /// </summary>
        public virtual async Task<DigitalAssistantNode> CreateDialogRoot(NodeFactory nodeFactory, List<NodeSource> nodeSources, string dialogRootNodeName)
        {
            _nodeFactory = nodeFactory;
            // Reassigned on each call, so a previous dialog's subtree is replaced rather than kept
            // beside the new one.
            _treeRootNode.Children = new List<DigitalAssistantNode>() { _nodeFactory.NoInternetNode, _nodeFactory.NoBluetoothNode };

            var parentNode = nodeSources?.FirstOrDefault(x => x.Name == dialogRootNodeName) ?? nodeSources?.FirstOrDefault(x => x.Name == "ErrorNode");

            if (parentNode == null)
            {
                return null;
            }

            var newNode = await CreateDigitalAssistantNode(parentNode, nodeSources, new Dictionary<string, DigitalAssistantNode>());
            if (newNode == null)
            {
                _logger.DebugMessage("Failed to create Dialog Root");
                return null;
            }
            // The handling dialog gets no loop back; every other dialog does.
            if (dialogRootNodeName != HandlingRootNode)
            {
                foreach (var node in _endingNodes)
                {
                    // Copies the beginning node's children, not the node itself: an ending node
                    // gets, say, the beginning's options A and B, then the closing node. With no
                    // beginning node, only the closing node is added.
                    node.Children.AddRange(_beginningNode?.Children ?? Enumerable.Empty<DigitalAssistantNode>());
                    node.Children.Add(_nodeFactory.ThatsItForNow);
                }
            }

            // The root's children are now no-internet, no-bluetooth, then the dialog root.
            _treeRootNode.Children.Add(newNode);
            AddHandlingNodeAsChildToNoBluetooth(newNode);
            return _treeRootNode;
        }

        /// <summary>
        /// Whatever FirstChild returns for the handling name is attached to the factory's shared
        /// no-bluetooth node, so every place that shows that node can lead on to handling.
        /// </summary>
        private void AddHandlingNodeAsChildToNoBluetooth(DigitalAssistantNode dialogRootNode)
        {
            var handlingNodes = dialogRootNode.FirstChild(HandlingRootNode);
            if (handlingNodes != null)
            {
                _nodeFactory.NoBluetoothNode.Children.Add(handlingNodes);
            }
        }
    }
}
