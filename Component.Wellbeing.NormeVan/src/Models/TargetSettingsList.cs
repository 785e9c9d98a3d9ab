/*
 * A list of target setting strings that share one unit, with a helper that builds display strings
 * carrying that unit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Component.Wellbeing.NormeVan.Models
{
    public class TargetSettingsList:List<string>
    {
        public string Unit { get; set; }

        public TargetSettingsList()
        {
        }

        public TargetSettingsList(string unit)
        {
            Unit = unit;
        }

        public IList WithUnits()
        {
            // Each entry becomes value, space, unit, so "30" with unit "min" gives "30 min"; a
            // null unit leaves a trailing space.
            return this.Select(i => i + " " + Unit).ToList();
        }
    }
}
