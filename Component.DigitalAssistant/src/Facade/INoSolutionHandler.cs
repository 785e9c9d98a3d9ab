/*
 * Exposes a get-only action that takes a string, next to a bool flag.
 */
namespace Component.DigitalAssistant.Facade
{
    using System;

	public interface INoSolutionHandler
	{
		Action<string> NoSolutionAction
		{
			get;
		}

        bool ShouldUseNoSolutionAction { get; }
	}
}
