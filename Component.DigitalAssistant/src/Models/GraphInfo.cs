/*
 * Carries a node-source graph and standard texts, with language, ETag and two URI strings.
 */
using System.Collections.Generic;

namespace Component.DigitalAssistant.Models
{
    public class GraphInfo
    {
        public string RightHITypeUri { get; set; }
        public string LeftHITypeUri { get; set; }
        public string ETag { get; set; }
        public string Language { get; set; }
        public List<NodeSource> Graph { get; set; }
        public StandardNodeTexts StandardNodeTexts { get; set; }
    }
}
