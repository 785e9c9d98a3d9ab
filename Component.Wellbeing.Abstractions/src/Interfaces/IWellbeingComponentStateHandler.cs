/*
 * Contract for asking whether the wellbeing component is active and being told when that changes.
 */
using System;
using System.Threading.Tasks;
using Component.Wellbeing.Abstractions.Models;

namespace Component.Wellbeing.Abstractions.Interfaces
{
    public interface IWellbeingComponentStateHandler
    {
        Task<bool> IsActive();
        event EventHandler<IsActiveChangedEventArgs> IsActiveChanged;
    }
}
