/*
 * Turns a network-related exception and a caller id into a localized error message with a
 * hexadecimal code, and hands both to a dialog delegate. Request is the entry point: it returns at
 * once while Disabled is set, builds the message with GetMessage and passes an info struct to
 * OpenDialogDelegate. GetMessage starts the code from the caller id, adds an exception-type value
 * and a detail value, and picks the text key by exception type. When the outer exception type is
 * not recognized, it unwraps inner exceptions.
 */
using System;

namespace Framework
{
	public class NetworkExceptionDialog
	{
		const string LOG_LABEL = "NetworkExceptionDialog";

		/** Caller ID Const. */
		public enum CALLER_ID : int
		{
			/** Web */
			WEBACCESS_NORMAL = 0x10000000,
			WEBACCESS_RETRY = 0x11000000,
			WEBACCESS_MAINTENANCE = 0x17000000,
			WEBACCESS_FATAL = 0x18000000,
			WEBACCESS_DATAUPDATE = 0x19000000,
			WEBACCESS_MASTERDATAUPDATE = 0x19500000,
			WEBACCESS_ASSETDATAUPDATE = 0x19600000,
			WEBACCESS_NOAH_PARTY = 0x24000000,
			WEBERRHANDLER_BASEDATA = 0x20000000,
			WEBERRHANDLER_BTLFIN = 0x21000000,
			WEBERRHANDLER_DLURL = 0x22000000,
			WEBERRHANDLER_DLURL_FATAL = 0x23000000,
			/** Title */
			TITLE_FATAL = 0x28000000,
			/** Download */
			DLMAIN_TEXT = 0x41000000,
			DLMAIN_CONTENTS = 0x42000000,
			DLMAIN_FIXEDTEXT = 0x43000000,
			DLMAIN_IOS = 0x44000000,
			DLMAIN_ANDROID = 0x45000000,
			ABMGR_DL = 0x50000000,
			TEXASSETBANK_DL = 0x51000000,
			ASSETMGR_DL = 0x52000000,
			RSAUTODOWNLOAD_DL = 0x53000000,
			OPTION_BUNDLE_DL = 0x54000000,
			/** Debug */
			DEBUGDLSIZE_DL = 0x7f000000,
		}
		/** Exception Type ID */
		public enum EXCEPTION_ID : int
		{
			/// <summary>
			/// Each type value is shifted left by 16 bits so it sits above the low 16 bits that
			/// GetMessage fills with detail; WEB, for example, becomes 0x00120000.
			/// </summary>
			UNKNOWN = 0x0000 << 16,
			SOCKET = 0x0011 << 16,  // System.Net.Sockets.SocketException
			WEB = 0x0012 << 16,  // System.Net.WebException
			TIMEOUT = 0x0013 << 16,  // System.TimeoutException
			UNIWEB_HTTP = 0x0014 << 16,  // HTTP.HTTPException
			URIFORMAT = 0x0021 << 16,  // System.UriFormatException
			STATUS_CODE = 0x0081 << 16,  // StatusCodeException
			VERSION_MISMATCH = 0x0082 << 16,  // AssetBundleData.VersionMismatchException
			ABDOWNLOAD = 0x0083 << 16,  // AssetBundleDownloadException
			SERVERWEBRESPONSE = 0x00a1 << 16,  // ServerWebResponseException
			JSONFORMAT = 0x00a2 << 16,  // JSONFormatException
			NOAHPARTY = 0x00b1 << 16,  // NoahPartyException
		}

		/** Network Exception Info */
		public struct NetworkExceptionInfo
		{
			/** Exception. */
			public Exception exception;
			/** Exception message. */
			public string message;
			/** Dialog closed delegate. */
			public Action closeDelegate;
			/** Dialog yes delegate. */
			public Action yesDelegate;
			/** Dialog yes button text. */
			public string yesText;
			/** Dialog no delegate. */
			public Action noDelegate;
			/** Dialog no button text. */
			public string noText;
		}

		/// <summary>
		/// Receives every dialog request; while it is null, Request still builds the message but
		/// nothing is shown.
		/// </summary>
		public static Action<NetworkExceptionInfo> OpenDialogDelegate = null;

		/** 通信エラーダイアログの無効フラグ. */
		private static bool m_Disabled;
		/** 通信エラーダイアログの無効フラグ. */
		public static bool Disabled {
			get {
				return m_Disabled;
			}
			set {
				m_Disabled = value;
			}
		}
		/// <summary>
		/// Exception エラー報告要求
		/// </summary>
		/// <param name="in_callerId">種別</param>
		/// <param name="in_exception">Exception</param>
		/// <param name="in_closeDelegate">ダイアログを閉じたら呼ばれるデリゲート</param>
		/// <param name="in_confirmationText">OKボタンに表示する文字</param>
		public static void Request(CALLER_ID in_callerId, Exception in_exception, Action in_closeDelegate, string in_confirmationText = null)
		{
			// The short form has no yes or no actions, and in_confirmationText becomes the yes
			// button text.
			Request(in_callerId, in_exception, in_closeDelegate, null, in_confirmationText, null, null);
		}
		public static void Request(CALLER_ID in_callerId, Exception in_exception, Action in_closeDelegate, Action in_yesDelegate, string in_yesText, Action in_noDelegate, string in_noText)
		{
			if (Disabled == true)
			{	// 無効の時はダイアログを表示しない.
				return;
			}
			for(var exception = in_exception; exception != null; exception = exception.InnerException)
			{
			}
			string message = GetMessage(in_callerId, in_exception);

			if (OpenDialogDelegate != null)
			{
				OpenDialogDelegate(new NetworkExceptionInfo()
				{
					exception = in_exception,
					message = message,
					closeDelegate = in_closeDelegate,
					yesDelegate = in_yesDelegate,
					yesText = in_yesText,
					noDelegate = in_noDelegate,
					noText = in_noText,
				});
			}
		}
		/// <summary>
		/// メッセージ取得
		/// </summary>
		/// <param name="id">表示ID</param>
		/// <param name="exception">Exception</param>
		/// <returns>文字列</returns>
		private static string GetMessage(CALLER_ID id, Exception exception)
		{
			// The code is a sum of the caller id, an EXCEPTION_ID value and a detail value in the
			// low bits, printed by {1:X8} as eight hex digits. The parts are added rather than
			// combined bitwise, so a detail larger than 16 bits carries into the higher digits.
			int code = (int)id;
			if (exception != null)
			{
				// A server response message is shown as it is, with no code appended.
				ServerWebResponseException serverWebResponseException = exception as ServerWebResponseException;
				if (serverWebResponseException != null)
				{
					return serverWebResponseException.Message;
				}

				System.Net.WebException webException = exception as System.Net.WebException;
				if (webException != null)
				{
					code += (int)EXCEPTION_ID.WEB;
					// The WebExceptionStatus enum value is added as the detail.
					code += (int)webException.Status;
					switch (webException.Status)
					{
						case System.Net.WebExceptionStatus.Timeout:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_TIMEOUT"), code);
						case System.Net.WebExceptionStatus.ProtocolError:
							// For HTTP protocol errors, the response's numeric status code is also
							// shown in decimal after a colon.
							return string.Format("{0}\n({1:X8}:{2:D3})", LocalizationManager.Get("ERROR_NETWORK_DEFAULT"), code, (int)((System.Net.HttpWebResponse)webException.Response).StatusCode);
						default:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_DEFAULT"), code);
					}
				}

				System.Net.Sockets.SocketException socketException = exception as System.Net.Sockets.SocketException;
				if (socketException != null)
				{
					code += (int)EXCEPTION_ID.SOCKET;
					// Only the low 16 bits of the socket error code are added, which keeps the
					// detail below the type bits.
					code += (int)((uint)socketException.ErrorCode & 0xffffu);
				
					switch (socketException.ErrorCode)
					{
						case SocketExceptionErrorCode.WSAENETUNREACH:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_NOT_CONNECTED"), code);
						case SocketExceptionErrorCode.WSAETIMEDOUT:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_TIMEOUT"), code);
						default:
							// For the retry caller, any other socket error uses the retry text.
							if(id == CALLER_ID.WEBACCESS_RETRY)
								return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_RETRY"), code);
							else
								return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_DEFAULT"), code);
					}
				}
			
				HTTP.HTTPException httpException = exception as HTTP.HTTPException;
				if (httpException != null)
				{
					code += (int)EXCEPTION_ID.UNIWEB_HTTP;
					return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_DEFAULT"), code);
				}

				System.TimeoutException timeoutException = exception as System.TimeoutException;
				if (timeoutException != null)
				{
					code += (int)EXCEPTION_ID.TIMEOUT;
					return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_TIMEOUT"), code);
				}
				
				System.UriFormatException uriFormatException = exception as System.UriFormatException;
				if (uriFormatException != null)
				{
					code += (int)EXCEPTION_ID.URIFORMAT;
					return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_DEFAULT"), code);
				}
				
				StatusCodeException statusCodeException = exception as StatusCodeException;
				if (statusCodeException != null)
				{
					// Fixed-text downloads get their own message, coded with the caller id alone.
					if(id == CALLER_ID.DLMAIN_FIXEDTEXT)
						return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_LOAD_FIXED_TXT"), code);
					
					code += (int)EXCEPTION_ID.STATUS_CODE;
					// The status code's decimal digits are parsed again as hexadecimal, so the hex
					// output reads like the decimal number: 404 becomes 0x404, and the code ends
					// in 0404.
					code += Convert.ToInt32(string.Format("{0:D3}", (int)statusCodeException.statusCode), 16);
					return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_DEFAULT"), code);
				}

				AssetBundleData.VersionMismatchException versionException = exception as AssetBundleData.VersionMismatchException;
				// Also taken for the data-update caller with any exception type, as long as no
				// earlier type matched.
				if (versionException != null || id == CALLER_ID.WEBACCESS_DATAUPDATE)
				{
					code += (int)EXCEPTION_ID.VERSION_MISMATCH;
					return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_VERSION_MISMATCH_GOOGLEPLAY"), code);
				}

				AssetBundleDownloadException abdlException = exception as AssetBundleDownloadException;
				if (abdlException != null)
				{
					code += (int)EXCEPTION_ID.ABDOWNLOAD;
					code += (int)abdlException.errorCode;
					switch (abdlException.errorCode)
					{
						case AssetBundleDownloadException.ERRORCODE.FILEIO:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_ASSETBUNDLE_FILEIO_ERROR"), code);
						case AssetBundleDownloadException.ERRORCODE.REVISION:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_ASSETBUNDLE_REVISION_MISSMATCH"), code);
						case AssetBundleDownloadException.ERRORCODE.READ:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_ASSETBUNDLE_READ_ERROR"), code);
						case AssetBundleDownloadException.ERRORCODE.TIMEOUT:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_TIMEOUT"), code);
						default:
							// Any other download error code is worded by the exception's retry
							// flag.
							if (abdlException.retry == true)
								return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_RETRY"), code);
							else
								return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_ASSETBUNDLE_ERROR_DEFAULT"), code);
					}
				}
				
				JSONFormatException jsonException = exception as JSONFormatException;
				if (jsonException != null)
				{
					code += (int)EXCEPTION_ID.JSONFORMAT;
					code += jsonException.ErrorCode;
					return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_PROTOCOL"), code);
				}

				NoahPartyException noahPartyException = exception as NoahPartyException;
				if(noahPartyException != null)
				{
					code += (int)EXCEPTION_ID.NOAHPARTY;
					// The same decimal-as-hex step as for status codes: error 5002 adds 0x5002.
					code += Convert.ToInt32(string.Format("{0:D3}", noahPartyException.ErrorCode), 16);
					switch (noahPartyException.ErrorCode)
					{
						case 1098:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_NOAH_PARTY_MAINTENANCE"), code);
						case 4012:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_NOAH_PARTY_HIROBA_END"), code);
						case 5002:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_NOAH_PARTY_OS"), code);
						case 5003:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_NOAH_PARTY_DEVICE"), code);
						case 5004:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_NOAH_PARTY_LANG"), code);
						case 5005:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_NOAH_PARTY_TIME"), code);
						default:
							return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_NOAH_PARTY_DEFAULT"), code);
					}
				}

				// An unrecognized exception is unwrapped, and its inner exception is tried with
				// the same caller id, recursing until a known type or the innermost exception is
				// reached.
				if (exception.InnerException != null)
				{
					return GetMessage(id, exception.InnerException);
				}
				else
				{
					// For an unknown type, two ASCII bytes of the short type name form the detail.
					// The name is the ToString text before the first colon, after the last dot:
					// System.IO.IOException gives IOException, so 'I' (0x49) and 'O' (0x4F) add
					// 0x4900 and 0x4F.
					string message = exception.ToString();

					if (message.IndexOf(':') >= 0)
					{
						message = message.Substring(0, message.IndexOf(':'));
					}
					message = message.Substring(message.LastIndexOf('.') + 1);
					byte[] bytes = System.Text.Encoding.ASCII.GetBytes(message);
					if (bytes.Length > 0)
					{
						code += bytes[0] * 256;
					}
					if (bytes.Length > 1)
					{
						code += bytes[1];
					}
				}
			}
			else
			{
				// With no exception, only the master-data and asset-data update callers have their
				// own texts; any other caller gets the default text with the caller id alone.
				if (id == CALLER_ID.WEBACCESS_MASTERDATAUPDATE)
				{
					return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_MASTER_DATA_UPDATE"), code);
				}else if (id == CALLER_ID.WEBACCESS_ASSETDATAUPDATE)
				{
					return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_ASSET_DATA_UPDATE"), code);
				}
			}
			return string.Format("{0}\n({1:X8})", LocalizationManager.Get("ERROR_NETWORK_DEFAULT"), code);
		}


		/// <summary>
		/// デバッグ用メッセージ
		/// </summary>
		private static string GetDebugMessage(CALLER_ID id, Exception exception)
		{
			if (exception != null)
				return string.Format("({0}){1}:\n{2}", id, exception.GetType().FullName, exception.Message);
			else
				return string.Format("({0})(no exception)", id);
		}
	}
}
