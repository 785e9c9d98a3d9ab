/*
 * Describes a dialog node as plain data, with children referenced by strings instead of node
 * objects. The list and dictionary properties start empty, so a new instance has no null
 * collections until someone assigns null, while the string properties start as null.
 */
using System.Collections.Generic;

namespace Component.DigitalAssistant.Models
{
    public class NodeSource
    {
        public  string Id { get; set; }
        public string Name { get; set; }
        public List<string> Children { get; set; } = new List<string>();
        public List<string> DisplayText { get; set; } = new List<string>();
        public string DisplayTextDetail { get; set; }
        public Dictionary<string, string> State { get; set; } = new Dictionary<string, string>();

        public string SelectionText { get; set; }
        public string SelectionTextDetail { get; set; }
        public string ContentTitle { get; set; }
        public string ContentType { get; set; }
        public string ContentUrl { get; set; }
        public string PreviewUrl { get; set; }
        public string ProcessingTitle { get; set; }
        public string ProcessingText { get; set; }

        public string AudioStreamingNode { get; set; }
        public string StreamingAudioActiveText { get; set; }
        public string StreamingCallActiveText { get; set; }

        /// <summary>
        /// Five separate display-text lists, one per outcome named in the property names, each
        /// starting empty.
        /// </summary>
        public List<string> DisplayTextSolution { get; set; } = new List<string>();
        public List<string> DisplayTextSolutionKept { get; set; } = new List<string>();
        public List<string> DisplayTextNoSolution { get; set; } = new List<string>();
        public List<string> DisplayTextSolutionFurther { get; set; } = new List<string>();
        public List<string> DisplayTextOtherSolution { get; set; } = new List<string>();
    }
}
