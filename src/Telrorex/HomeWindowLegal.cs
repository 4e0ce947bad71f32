/*
 * Fetches legal text from the server when the window starts preparing and shows it in a label. A
 * SimServerComm is added to this object for the one request and destroyed afterwards. The callback
 * sets either ok or ng, and the coroutine waits frame by frame until one of them is set.
 */
using UnityEngine;
using System.Collections;
using Framework;
using Network = Telrorex.Network ;
using Debug = UnityEngine.Debug;

namespace Telrorex
{
	public class HomeWindowLegal : UiWindow
	{
		[UnityEngine.SerializeField][UnityEngine.Header( "- HomeWindowLegal" )]
		private UILabel		_legalMsg;

		protected override void UiAwake()
		{
			base.UiAwake();
		}

		protected override void onStartPreparing()
		{
			StartCoroutine( get_legal_msg() );
		}

		/// <summary>
		/// 特商法の取得
		/// </summary>
		/// <returns></returns>
		private IEnumerator get_legal_msg()
		{
			Network.CommonActOnSpecifiedCommercialTransactionsResponse	response_legal = null;
            bool ok = false;
            bool ng = false;
            SimServerComm comm = this.gameObject.AddComponent<SimServerComm>();
            comm.RequestComm
            (
				Network.CommonActOnSpecifiedCommercialTransactionsRequest.Create(),
                (bool success, ServerWebResponse response) =>
                {
                    if (success)
                    {
						response_legal = response as Network.CommonActOnSpecifiedCommercialTransactionsResponse;
                    }
                    // ng covers both a failed request and a response of another type, since either
                    // leaves response_legal null.
                    if (response_legal != null)
                    {
                        ok = true;
                    }
                    else
                    {
                        ng = true;
                    }
                },
                null
            );

            while (!ok && !ng)
            {
                yield return new WaitForEndOfFrame();
            }

            if (ok)
            {
				_legalMsg.text = response_legal.act_on_specified_commercial_transactions;
            }
            // On failure the label keeps its old text and selfPrepared is never set, but the comm
            // component is still removed.
            if (!ng)
            {
                selfPrepared = true;
            }
            Destroy(comm);
		}

	}
}
