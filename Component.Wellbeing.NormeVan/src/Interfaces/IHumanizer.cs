/*
 * Turns a DateTime into a human-readable string.
 */
using System;

namespace Component.Wellbeing.NormeVan.Interfaces
{
    public interface IHumanizer
    {
        string HumanizeDate(DateTime dateToBeHumanized);
    }
}
