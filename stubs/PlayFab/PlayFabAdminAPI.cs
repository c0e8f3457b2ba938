// Stand-in for the PlayFab SDK: the admin API call that uploads the game's item definitions to the
// title's catalog.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab.Internal;

namespace PlayFab.AdminModels
{
	public class UpdateCatalogItemsRequest
	{
		public List<CatalogItem> Catalog;
	}

	public class UpdateCatalogItemsResult
	{
	}
}

namespace PlayFab
{
	public static class PlayFabAdminAPI
	{
		public static void UpdateCatalogItems(AdminModels.UpdateCatalogItemsRequest request, Action<AdminModels.UpdateCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			PlayFabError error = null;
			if (Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1")
			{
				error = new PlayFabError(PlayFabErrorCode.ServiceUnavailable, "Cannot reach the server: no network connection");
			}
			else
			{
				// Unlike the SDK's admin API, no developer secret key is needed; items go straight
				// into the local backend.
				TitleBackend.SetCatalogItems(request.Catalog ?? new List<CatalogItem>());
			}
			GameEngineSingleton<GameEngineMainThreadInvoke>.Instance.InvokeOnMainThread(() =>
			{
				if (error != null)
				{
					if (errorCallback != null)
					{
						errorCallback(error);
					}
				}
				else if (resultCallback != null)
				{
					resultCallback(new AdminModels.UpdateCatalogItemsResult());
				}
			});
		}
	}
}
