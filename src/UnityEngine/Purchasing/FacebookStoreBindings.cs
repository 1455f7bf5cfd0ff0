/*
 * Declares a Facebook native store contract that adds an availability check, initialization and
 * callback registration to INativeStore, and a bindings class implementing it whose only logic is
 * the platform check; every other member has an empty body.
 */
using System;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing {
	interface INativeFacebookStore : INativeStore {
		bool Check ();

		void Init ();
		void SetUnityPurchasingCallback (UnityPurchasingCallback callback);
	}

	class FacebookStoreBindings : INativeFacebookStore {

		/// <summary>
		/// Returns true on every runtime platform except Android, iPhone player and tvOS, so an
		/// editor or desktop build reports true.
		/// </summary>
		public bool Check () {
			return Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer && 
                Application.platform != RuntimePlatform.tvOS;
		}

		public void RetrieveProducts (string json) {
		}

		public void Purchase (string productJSON, string developerPayload) {
		}

		public void FinishTransaction (string productJSON, string transactionID) {
		}

		public void Init () {
		}

		public void SetUnityPurchasingCallback (UnityPurchasingCallback callback){
		}
	}
}
