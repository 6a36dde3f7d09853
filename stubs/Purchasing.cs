// Stand-in for the app store's billing: every purchase is answered unpaid; only a test can set paid.
using UnityEngine.Events;
using UnityEngine.UI;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace UnityEngine.Purchasing {
    public class IAPButton : MonoBehaviour {

        /// <summary>
        /// When true the store answers paid. Only a test sets it; no start option or command does.
        /// </summary>
        internal static bool answerPaid;

        public string productId;
        /// <summary>
        /// Called on a paid answer only; the scene wires it to the product's handler.
        /// </summary>
        public UnityEvent onPurchaseComplete = new UnityEvent();

        void Awake() {
            // A codeless IAP button buys when its Button is clicked.
            GetComponent<Button>().onClick.AddListener(PurchaseProduct);
        }

        public void PurchaseProduct() {
            if (answerPaid) {
                Debug.Log("Store: answered paid for " + productId);
                onPurchaseComplete.Invoke();
            } else {
                Debug.Log("Store: answered unpaid for " + productId + "; nothing granted");
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security { }
