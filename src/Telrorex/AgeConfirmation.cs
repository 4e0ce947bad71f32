/*
 * A dialog that takes its title from the localized age-confirmation key and marks itself prepared
 * at once, without waiting on the network. Any message text must be assigned by the code that
 * opens it.
 */
using Telrorex.Network;
using System.Collections;
using UnityEngine;
using Framework;

namespace Telrorex
{
    public class AgeConfirmation : UiDialog
    {
        protected override void onStartPreparing()
        {
            // Only the title is set during preparation, so the message keeps whatever the opener
            // writes into it.
            title = LocalizationManager.Get("SHOP_AGE_CONFIRMATION");
            // Setting selfPrepared here finishes preparation in the same call.
            // HomeShopMoney.co_Prepare instead sets it only after its server request completes.
            selfPrepared = true;
        }

        private IEnumerator get_legal_msg()
        {
            CommonActOnSpecifiedCommercialTransactionsResponse response_legal = null;

            bool ok = false;
            bool ng = false;

            SimServerComm comm = gameObject.AddComponent<SimServerComm>();
            comm.RequestComm(CommonActOnSpecifiedCommercialTransactionsRequest.Create(), (bool success, ServerWebResponse response) =>
            {
                if (success)
                {
                    response_legal = response as CommonActOnSpecifiedCommercialTransactionsResponse;
                }
                if (response_legal != null)
                {
                    ok = true;
                }
                else
                {
                    ng = true;
                }
            }
            );

            while (!ok && !ng)
            {
                yield return new WaitForEndOfFrame();
            }

            if (ok)
            {
                message = response_legal.act_on_specified_commercial_transactions;
            }

            selfPrepared = true;

            Destroy(comm);            
        }
    }
}
