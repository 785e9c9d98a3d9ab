/*
 * Models one node of a conversation tree and how it runs. Process is the entry point. It
 * optionally waits and changes the style, and rewrites the first child when the node handles audio
 * streaming. It then updates the shared ChatContext: previous and current node, problem statement,
 * merged state and retry point. If ProcessPredicate allows, it renders the node through one of the
 * content delegates and lets DefaultProcessAction pick what follows. An exception child runs at
 * once, a lone child with no selection text runs at once, and otherwise the applicable children
 * are offered as suggestion chips. Four static template nodes for the streaming outcomes are
 * shared by every instance.
 */
using Component.DigitalAssistant.Services;
using Component.DigitalAssistant.Utils;
using Component.DigitalAssistant.Wrapper;
using Component.DigitalAssistant.Wrapper.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Component.DigitalAssistant.Models
{
    public class DigitalAssistantNode
    {
        /// <summary>
        /// GetTextDto and GetSuggestionDto compare ContentType against these two values,
        /// case-sensitively, to decide whether ContentUrl is passed on as ContentUri.
        /// </summary>
        internal static readonly string InlineSuggestionIconContentType = "InlineSuggestionIcon";
        internal static readonly string InlineTextIconContentType = "InlineTextIcon";
        internal static readonly string StateStyle = "style";

        protected readonly IChatFacade _chatFacade;
        protected readonly ILogAdapter _logger;
        /// <summary>
        /// Names of child nodes looked up and filtered in CreateOriginalAudioStreamingChildNode;
        /// the audio and call templates are grandchildren under the HowIsAudioStreaming child.
        /// </summary>
        private const string AudioVideoStreaming = "StreamingAudioActive";
        private const string TelephoneCallStreaming = "StreamingCallActive";
        private const string StreamingStopped = "StreamingStopped";
        private const string HowIsAudioStreaming = "HowIsAudioStreaming";
        private const string NoBluetooth = "HiNotConnected";
        /// <summary>
        /// Snapshot of the first child's content type and state, taken on the first streaming pass.
        /// Later passes restore from it because CreateErrorNode overwrites both.
        /// </summary>
        private string _streamingChildContentType;
        private Dictionary<string, string> _streamingChildState;

        #region Properties

        public string Name { get; set; }
        public string SelectionText { get; set; }
        public List<string> DisplayText { get; set; }

        public string SelectionTextDetail { get; set; }
        public string DisplayTextDetail { get; set; }
        public string ContentTitle { get; set; }
        public string ContentType { get; set; }
        public string ContentUrl { get; set; }
        public string PreviewUrl { get; set; }
        public string ProcessingText { get; set; }
        public string ProcessingTitle { get; set; }
        /// <summary>
        /// Process reads the keys "DelayBefore", "style", "SoundSource" and "SoundAttribute" from
        /// here, and UpdateContextState merges the whole dictionary into the context.
        /// </summary>
        public Dictionary<string, string> State { get; set; } = new Dictionary<string, string>();
        public List<DigitalAssistantNode> Children { get; set; } = new List<DigitalAssistantNode>();
        public List<string> ProcessedText { get; internal set; }
        public bool IsException { get; set; }
        public bool IsRetryPoint { get; set; }
        /// <summary>
        /// Set on the last applicable child just before the chips are sent, and copied into the
        /// SuggestionDto.
        /// </summary>
        public bool IsFinalSuggestion { get; set; }

        // Predicates
        public Func<ChatContext, DigitalAssistantNode, Task<bool>> EvaluatePredicate { get; set; }
        /// <summary>
        /// A false result stops Process after the context updates and IsProcessed are applied, but
        /// before any rendering or child handling.
        /// </summary>
        public Func<ChatContext, Task<bool>> ProcessPredicate { get; set; }

        // Processors
        public Func<DigitalAssistantNode, Task> ProcessDisplayText { get; set; }
        public Func<DigitalAssistantNode, Task> ProcessSelectionText { get; set; }
        public Func<DigitalAssistantNode, Task> ProcessVideoElement { get; set; }
        public Func<DigitalAssistantNode, Task> ProcessImageElement { get; set; }
        public bool IsProcessed { get; set; }
        public DateTime ProcessTime { get; set; }

        public bool AudioStreamingNode { get; set; }

        public string StreamingAudioActiveText { get; set; }

        public string StreamingCallActiveText { get; set; }

        /// <summary>
        /// These templates are static, so they are shared by all nodes. This class fills them only
        /// while they are null.
        /// </summary>
        public static DigitalAssistantNode AudioVideoStreamingNode { get; set; }
        public static DigitalAssistantNode TelephoneCallStreamingNode { get; set; }
        public static DigitalAssistantNode StreamingStoppedNode { get; set; }
        public static DigitalAssistantNode NoBluetoothNode { get; set; }
        #endregion

        /// <summary>
        /// The default delegates render whichever node is passed in, not necessarily this one. They
        /// can be replaced or set to null, and Process skips a null content delegate.
        /// </summary>
        public DigitalAssistantNode(IChatFacade chatFacade, ILogAdapter logger)
        {
            _chatFacade = chatFacade;
            _logger = logger;

            ProcessDisplayText = n =>
            {
                return chatFacade.AddText(GetTextDto(n));
            };

            ProcessSelectionText = n =>
            {
               return chatFacade.AddChip(GetSuggestionDto(n));
            };

            ProcessVideoElement = n =>
            {
                return chatFacade.AddVideo(n.ContentTitle, n.DisplayText.RandomOrDefault(), n.ContentUrl, n.PreviewUrl);
            };

            ProcessImageElement = n =>
            {
                return chatFacade.AddImage(n.ContentTitle, n.DisplayText.RandomOrDefault(), n.ContentUrl);
            };
        }

        public virtual async Task Process(ChatContext context)
        {
            // A missing key or a value that is not an integer skips the wait; "500" waits 500 ms
            // before anything else runs.
            if (State.TryGetValue("DelayBefore", out var DelayBeforeString) && int.TryParse(DelayBeforeString, out var DelayBeforeMilliSecond))
            {
                await Task.Delay(DelayBeforeMilliSecond);
            }

            if (State.TryGetValue(StateStyle, out var style))
            {
                await _chatFacade.ChangeStyle(style);
            }

            _logger.DebugMessage(ToString());
            // Runs before CurrentNode is updated and before children are evaluated, so the
            // rewritten first child is what DefaultProcessAction sees.
            await ProcessAudioStreamingNode(context);
            // PreviousNode must be copied before CurrentNode is overwritten. The child lookups
            // later read context.CurrentNode, which is this node at that point.
            context.PreviousNode = context.CurrentNode;
            context.CurrentNode = this;
            var logTelemetryProperty = new Dictionary<string, string>() { { "NodeName", context.CurrentNode.Name ?? "Unknown" } };
            using (PerformanceLogger logger = new PerformanceLogger(_logger, "ProcessNode", logTelemetryProperty))
            {
                // These context updates happen even when ProcessPredicate later returns false.
                UpdateProblemStatement(context);
                UpdateContextState(context);

                if (IsRetryPoint)
                {
                    UpdateRetryPoint(context);
                }

                // Marked processed before the predicate runs, so a node whose predicate fails
                // still counts as processed.
                IsProcessed = true;
                ProcessTime = DateTime.UtcNow;

                bool isProcessed = true;
                if (ProcessPredicate != null)
                {
                    isProcessed = await ProcessPredicate(context);
                }

                if (!isProcessed)
                {
                    return;
                }

                // ContentType is matched case-insensitively. Video beats image, and image beats
                // text. A "video" node with a null video delegate falls through to the image check
                // and then to text.
                if (ProcessVideoElement != null && ContentType?.ToLowerInvariant() == "video")
                {
                    await ProcessVideoElement(this);
                }
                else if (ProcessImageElement != null && ContentType?.ToLowerInvariant() == "image")
                {
                    await ProcessImageElement(this);
                }
                else if (ProcessDisplayText != null)
                {
                    await ProcessDisplayText(this);
                }

                // Runs inside the timing scope, so any recursive child processing is included in
                // this node's measurement.
                await DefaultProcessAction(context);
            }
        }

        /// <summary>
        /// Only nodes flagged AudioStreamingNode are affected. The source is stored in
        /// ContextState["StreamingSource"], and it survives UpdateContextState unless this node's
        /// State defines that key. This assumes a first child still exists after the stopped and
        /// no-connection children are removed.
        /// </summary>
        private async Task ProcessAudioStreamingNode(ChatContext context)
        {
            if (AudioStreamingNode)
            {
                _logger.Message("AudioStreaming option is selected");
                StreamingSource streamingSource = await _chatFacade.GetStreamingSource();
                context.ContextState["StreamingSource"] = streamingSource.ToString();
                CreateOriginalAudioStreamingChildNode();
                // Taken once per instance, after the removal above, so the snapshot is of whatever
                // child is first after filtering.
                if (_streamingChildState == null)
                {
                    _streamingChildContentType = Children[0].ContentType;
                    _streamingChildState = new Dictionary<string, string>(Children[0].State ?? new Dictionary<string, string>());
                }

                // Cleared on every pass so repeated visits don't pile up template children.
                // AddRange below adds the template's own child objects, not copies.
                Children[0].Children.Clear();
                _logger.Message(String.Format("AudioStreamingMode is: {0}", streamingSource));
                switch (streamingSource)
                {
                    // Unknown shows the no-connection error, TV and Audio share the audio
                    // template, Telephone uses the call template, and any other value shows the
                    // streaming-stopped error.
                    case StreamingSource.Unknown:
                        this.CreateErrorNode(NoBluetoothNode);
                        break;
                    case StreamingSource.TV:
                    case StreamingSource.Audio:
                        Children[0].ContentUrl = AudioVideoStreamingNode.ContentUrl;
                        Children[0].Children.AddRange(AudioVideoStreamingNode.Children);
                        Children[0].DisplayText = new List<string>() { this.StreamingAudioActiveText };
                        AssignOptionDisplayStyle();
                        break;
                    case StreamingSource.Telephone:
                        Children[0].ContentUrl = TelephoneCallStreamingNode.ContentUrl;
                        Children[0].Children.AddRange(TelephoneCallStreamingNode.Children);
                        Children[0].DisplayText = new List<string>() { this.StreamingCallActiveText };
                        AssignOptionDisplayStyle();
                        break;
                    default:
                        CreateErrorNode(StreamingStoppedNode);
                        break;
                }
            }
        }

        /// <summary>
        /// Turns the first child into an error line. The InlineTextIcon type makes GetTextDto pass
        /// the icon URL as ContentUri, and "exceptionStyle" is applied when that child's Process
        /// reads its style. DisplayText is assigned by reference from the template.
        /// </summary>
        private void CreateErrorNode(DigitalAssistantNode node)
        {
            var okIconContentURL = InlineContentEncoderService.GetBase64UrlEncodedSvgResource("icon-error");
            Children[0].ContentUrl = okIconContentURL;
            Children[0].State = new Dictionary<string, string>() { { StateStyle, "exceptionStyle" } };
            Children[0].ContentType = "InlineTextIcon";
            Children[0].Children.AddRange(node.Children);
            Children[0].DisplayText = node.DisplayText;
        }

        /// <summary>
        /// Undoes any earlier CreateErrorNode changes by restoring the snapshot. A fresh dictionary
        /// copy is used so that setting "optionStyle" never alters the snapshot itself.
        /// </summary>
        private void AssignOptionDisplayStyle()
        {
            this.Children[0].ContentType = _streamingChildContentType;
            this.Children[0].State = new Dictionary<string, string>(_streamingChildState);
            this.Children[0].State[StateStyle] = "optionStyle";
        }

        /// <summary>
        /// Removes the stopped and no-connection children from this node for good; the copy keeps
        /// them available for the lookups below. First throws when a required name is absent, which
        /// only matters while that template is still null.
        /// </summary>
        private void CreateOriginalAudioStreamingChildNode()
        {
            _logger.DebugMessage("Creating Audio Streaming child node");

            List<DigitalAssistantNode> copyOfChildren = new List<DigitalAssistantNode>(Children);

            Children.RemoveAll(x => x.Name == StreamingStopped || x.Name == NoBluetooth);
            
            #pragma warning disable CA1508 // Avoid dead conditional code
            if (AudioVideoStreamingNode == null)
            {
                var audioStreamingChildrenNode = copyOfChildren.First(x => x.Name == HowIsAudioStreaming);
                AudioVideoStreamingNode = audioStreamingChildrenNode.Children.First(x => x.Name == AudioVideoStreaming);
                AudioVideoStreamingNode.ContentUrl = copyOfChildren.First(x => x.Name == HowIsAudioStreaming).ContentUrl;
            }
            if (TelephoneCallStreamingNode == null)
            {
                var audioStreamingChildrenNode = copyOfChildren.First(x => x.Name == HowIsAudioStreaming);
                TelephoneCallStreamingNode = audioStreamingChildrenNode.Children.First(x => x.Name == TelephoneCallStreaming);
                TelephoneCallStreamingNode.ContentUrl = copyOfChildren.First(x => x.Name == HowIsAudioStreaming).ContentUrl;
            }
            if (StreamingStoppedNode == null)
            {
                var streamingStopped = copyOfChildren.First(x => x.Name == StreamingStopped);
                StreamingStoppedNode = streamingStopped; 
            }
            if (NoBluetoothNode == null)
            {
                var noBluetooth = copyOfChildren.First(x => x.Name == NoBluetooth);
                NoBluetoothNode = noBluetooth; 
            }
#pragma warning restore CA1508 // Avoid dead conditional code
        }

        /// <summary>
        /// Only the presence of each key matters. A SoundSource node with SelectionText "TV" gives
        /// ("TV", ""), and a later SoundAttribute node with "Too quiet" gives ("TV", "Too quiet").
        /// A node with both keys gets its SelectionText in both places.
        /// </summary>
        private void UpdateProblemStatement(ChatContext chatContext)
        {
            if (this.State.ContainsKey("SoundSource"))
            {
                chatContext.ProblemStatement = new ValueTuple<string, string>(SelectionText, string.Empty);
            }
            if (this.State.ContainsKey("SoundAttribute"))
            {
                chatContext.ProblemStatement = new ValueTuple<string, string>(chatContext.ProblemStatement.Item1, SelectionText);
            }
        }

        /// <summary>
        /// The carried-over style is written into this node's own State only when it has none, so
        /// revisiting the retry point reapplies that style through Process. This runs after
        /// UpdateContextState, so it sees the merged context.
        /// </summary>
        private void UpdateRetryPoint(ChatContext context)
        {
            context.RetryPoint = this;

            // Save off style if it exists
            if (context.ContextState.TryGetValue(StateStyle, out var style) && !context.RetryPoint.State.ContainsKey(StateStyle))
            {
                context.RetryPoint.State.Add(StateStyle, style);
            }
        }

        /// <summary>
        /// Only keys this node defines are dropped, and other keys carry over from earlier nodes.
        /// Context {a:1, b:2} with State {b:3, c:4} becomes {a:1} and then {a:1, b:3, c:4}. The
        /// removal step guarantees Union yields no duplicate keys, so ToDictionary cannot throw.
        /// </summary>
        private void UpdateContextState(ChatContext context)
        {
            // remove previous node's state
            context.ContextState = context
                                        .ContextState
                                        .Where(s => !this.State.ContainsKey(s.Key))
                                        .ToDictionary(s => s.Key, s => s.Value);

            // add current node's state 
            context.ContextState = context.ContextState
                                        .Union(State)
                                        .ToDictionary(k => k.Key, v => v.Value);
        }

        /// <summary>
        /// A node with no EvaluatePredicate is always applicable.
        /// </summary>
        private async Task<bool> Evaluate(ChatContext context, DigitalAssistantNode parent)
        {
            var isEvaluated = EvaluatePredicate == null;

            if (!isEvaluated)
            {
                isEvaluated = await EvaluatePredicate(context, parent);
            }

            return isEvaluated;
        }
        /// <summary>
        /// An exception child takes over and nothing else is shown. IsQuestionNodeSet is static on
        /// ChatContext, so the previous node is recorded only on the first pass after that flag is
        /// false, across all contexts.
        /// </summary>
        private async Task DefaultProcessAction(ChatContext context)
        {
            var exceptionChild = await GetNextExceptionChild(context);

            if (exceptionChild != null)
            {
                await exceptionChild.Process(context);
                return;
            }

            if (!ChatContext.IsQuestionNodeSet)
            {
                context.PreviousAutoProcessedSingleSelectionNode = context.PreviousNode;
                ChatContext.IsQuestionNodeSet = true;
            }

            var applicableChildNodes = await GetAllApplicableChildNodes(context);

            // A lone silent child is processed directly, so chains of such nodes run back to back
            // without user input.
            if (ShouldAutoProcessSingleSelectionText(applicableChildNodes))
            {
                await applicableChildNodes[0].Process(context);
                return;
            }

            var lastSubNode = applicableChildNodes.LastOrDefault();

            if (lastSubNode != null)
            {
                lastSubNode.IsFinalSuggestion = true;
            }

            foreach (var childNode in applicableChildNodes)
            {
                // Chips are sent one at a time in child order. A null ProcessSelectionText sends
                // none and does not throw.
                await (ProcessSelectionText?.Invoke(childNode) ?? Task.CompletedTask);
            }

        }

        /// <summary>
        /// One applicable child with SelectionText null or "" is auto-processed. One child with
        /// "Yes", or zero or several children, is not.
        /// </summary>
        private static bool ShouldAutoProcessSingleSelectionText(List<DigitalAssistantNode> children)
        {
            return children.Count == 1 && string.IsNullOrEmpty(children[0].SelectionText);
        }

        /// <summary>
        /// Each child's predicate runs before its IsException check, so non-exception children are
        /// evaluated here and again in GetAllApplicableChildNodes. The first match in list order
        /// wins.
        /// </summary>
        private async Task<DigitalAssistantNode> GetNextExceptionChild(ChatContext context)
        {
            foreach (var child in context.CurrentNode.Children)
            {
                if (await child.Evaluate(context, this) && child.IsException)
                {
                    return child;
                }
            }

            return null;
        }

        private async Task<List<DigitalAssistantNode>> GetAllApplicableChildNodes(ChatContext context)
        {
            var applicableChildNodes = new List<DigitalAssistantNode>();

            foreach (var child in context.CurrentNode.Children)
            {
                if (await child.Evaluate(context, this) && !child.IsException)
                {
                    applicableChildNodes.Add(child);
                }
            }

            return applicableChildNodes;
        }

        /// <summary>
        /// Searches descendants only; this node's own name is never matched. At each level the
        /// direct children are checked before descending.
        /// </summary>
        public DigitalAssistantNode FirstChild(string nodeName)
        {
            List<DigitalAssistantNode> processedNodes = new List<DigitalAssistantNode>();

            return FirstChildSearch(nodeName, processedNodes);
        }

        public override string ToString()
        {
            return string.Format("NodeInfo [ Name : {0} ] [ IsAudioStreamNode : {1} ] ", Name, AudioStreamingNode) +
                string.Format("[ IsException : {0} ] [ IsRetryPoint : {1} ] ", IsException, IsRetryPoint) +
                string.Format("[ IsFinalSuggestion : {0} ] [ IsProcessed : {1} ] ", IsFinalSuggestion, IsProcessed) +
                "[ SelectionText : " + SelectionText + " ]";
        }

        /// <summary>
        /// The visited list is shared across branches, and Contains compares references here. This
        /// stops cycles and searches a node reachable by two paths only once.
        /// </summary>
        private DigitalAssistantNode FirstChildSearch(string nodeName, List<DigitalAssistantNode> processedNodes)
        {
            // Allows us to handle recursion
            if (processedNodes.Contains(this))
            {
                return null;
            }

            processedNodes.Add(this);

            var node = Children.FirstOrDefault(s => s.Name == nodeName);

            if (node == null)
            {
                // Select is lazy, so FirstOrDefault stops at the first branch that returns a match
                // and later siblings are not searched.
                node = Children.Select(c => c.FirstChildSearch(nodeName, processedNodes)).FirstOrDefault(e => e != null);
            }

            return node;
        }

        /// <summary>
        /// ContentUri is set only when ContentType equals "InlineTextIcon" exactly, and is null
        /// otherwise.
        /// </summary>
        private MessageDto GetTextDto(DigitalAssistantNode node) => new MessageDto
        {
            DisplayText = node.DisplayText.RandomOrDefault(),
            DetailText = node.DisplayTextDetail,
            ContentUri = InlineTextIconContentType == node.ContentType ? node.ContentUrl : null
        };
        /// <summary>
        /// IsFinalSuggestion is read when the DTO is built, which is why DefaultProcessAction sets
        /// it before the chip loop.
        /// </summary>
        private SuggestionDto GetSuggestionDto(DigitalAssistantNode node) => new SuggestionDto
        {
            Text = node.SelectionText,
            DetailText = node.SelectionTextDetail,
            IsFinalSuggestion = node.IsFinalSuggestion,
            ContentUri = InlineSuggestionIconContentType == node.ContentType ? node.ContentUrl : null
        };
    }
}
