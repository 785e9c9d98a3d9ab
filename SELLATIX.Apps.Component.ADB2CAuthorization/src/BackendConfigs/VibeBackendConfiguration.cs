/*
 * Supplies the fixed set of Azure AD B2C sign-in settings for the Vibe sign-in policy, one entry
 * per backend environment. GetConfigs builds each entry with BackendConfigurationBuilder. The
 * constructor takes the environment, a client id, two tenant strings and the policy name. The
 * keychain group and API scope are then set, and Build produces the BackendConfiguration. All five
 * entries share the same policy and keychain group. No entry is built for
 * BackendEnvironment.Staging.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SELLATIX.Apps.Component.ADB2CAuthorization.Model;
using SELLATIX.Apps.Component.ADB2CAuthorization.Service;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.BackendConfigs
{
	/// <summary>
	/// Defines available backend configurations for supported environment.
	/// </summary>
	public class VibeBackendConfiguration : IBackendConfigurationService
	{
		/// <summary>
		/// Gets the backend configurations.
		/// </summary>
		public Task<IEnumerable<BackendConfiguration>> GetConfigs()
		{
			// A new list is built on every call, so separate calls never share one list instance.
			var backendConfigurations = new List<BackendConfiguration>();
			// Production is the only entry that uses the production client id, tenant and scope
			// host.
			backendConfigurations.Add(new BackendConfigurationBuilder(
			                                              BackendEnvironment.Production,
			                                              "<production-client-id>",
			                                              "prodtenant",
			                                              "prodtenant.example",
			                                              "B2C_1_signin_vibe")
			                  .SetIosKeychainSecurityGroups("com.example.draladex")
			                  .SetScopes("https://prodtenant.example/api-mgt/app.api.fullaccess")
			                  .Build());

			// Study, Testing, Development and Mock repeat identical staging client id, tenant,
			// host and scope values and differ only in the environment. Moving them to another
			// tenant means editing all four blocks.
			backendConfigurations.Add(new BackendConfigurationBuilder(
			                                              BackendEnvironment.Study,
			                                              "<staging-client-id>",
			                                              "stagetenant",
			                                              "stagetenant.example",
			                                              "B2C_1_signin_vibe")
			                  .SetIosKeychainSecurityGroups("com.example.draladex")
			                  .SetScopes("https://stagetenant.example/api-mgt/app.api.fullaccess")
			                  .Build());

			backendConfigurations.Add(new BackendConfigurationBuilder(
			                                              BackendEnvironment.Testing,
			                                              "<staging-client-id>",
			                                              "stagetenant",
			                                              "stagetenant.example",
			                                              "B2C_1_signin_vibe")
			                  .SetIosKeychainSecurityGroups("com.example.draladex")
			                  .SetScopes("https://stagetenant.example/api-mgt/app.api.fullaccess")
			                  .Build());

			backendConfigurations.Add(new BackendConfigurationBuilder(
			                                              BackendEnvironment.Development,
			                                              "<staging-client-id>",
			                                              "stagetenant",
			                                              "stagetenant.example",
			                                              "B2C_1_signin_vibe")
			                  .SetIosKeychainSecurityGroups("com.example.draladex")
			                  .SetScopes("https://stagetenant.example/api-mgt/app.api.fullaccess")
			                  .Build());
			// Mock also points at the real staging tenant rather than at a separate one.
			backendConfigurations.Add(new BackendConfigurationBuilder(
			                                              BackendEnvironment.Mock,
			                                              "<staging-client-id>",
			                                              "stagetenant",
			                                              "stagetenant.example",
			                                              "B2C_1_signin_vibe")
			                  .SetIosKeychainSecurityGroups("com.example.draladex")
			                  .SetScopes("https://stagetenant.example/api-mgt/app.api.fullaccess")
			                  .Build());

			// The cast is needed because Task<T> is invariant, so Task<List<BackendConfiguration>>
			// cannot stand in for Task<IEnumerable<BackendConfiguration>>. FromResult returns an
			// already completed task, since no work here is asynchronous.
			return Task.FromResult((IEnumerable<BackendConfiguration>)backendConfigurations);
		}
	}
}
