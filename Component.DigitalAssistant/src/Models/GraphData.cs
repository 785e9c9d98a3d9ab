/*
 * Pairs a list of node sources with the standard node texts.
 */
using System.Collections.Generic;

namespace Component.DigitalAssistant.Models
{
    public class GraphData
    {
        public List<NodeSource> NodeSources { get; set; }
        public StandardNodeTexts StandardNodeTexts { get; set; }
    }
}
