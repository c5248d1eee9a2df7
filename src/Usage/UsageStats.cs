/*
 * Records daily usage in the controller's state and sends unsubmitted days to a web endpoint, with
 * a SHA-256 key attached. SaveStats adds the current rule count and registration flag. Submit
 * packs the unsent days into one string, posts it, and purges the stored days once the post
 * completes.
 */
using FileJuggler.Usage;
using FileJugglerCore;
using FileJugglerCore.State;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace FileJuggler.Usage
{
	public static class DataPushValidationKey
	{
		private const string Secret = "YOUR_DATA_PUSH_SECRET";

		/// <summary>
		/// Hashes the constant, the timestamp and the data, concatenated and encoded as UTF-16
		/// bytes, and returns the 32-byte digest as 44 Base64 characters.
		/// </summary>
		public static string Create(string timestamp, string data)
		{
			var unicodeString = Secret + timestamp + data;

			System.Security.Cryptography.HashAlgorithm sha = System.Security.Cryptography.SHA256.Create();

			byte[] hashBytes = sha.ComputeHash(Encoding.Unicode.GetBytes(unicodeString));
			return Convert.ToBase64String(hashBytes);
		}
	}

	public class UsageStats
	{
		private Controller controller;

		public UsageStats(Controller controller, LicenseHelper license)
		{
			this.controller = controller;
			this.license = license;
		}

		/// <summary>
		/// Reads and writes go straight to the controller's usage state; nothing is held in this
		/// class.
		/// </summary>
		public bool AcceptSubmit
		{
			get
			{
				return controller.ControllerState.Usage.AcceptSubmit;
			}
			set
			{
				controller.ControllerState.Usage.AcceptSubmit = value;
			}
		}

		public bool AskedForAccept
		{
			get
			{
				return controller.ControllerState.Usage.AskedForAccept;
			}
			set
			{
				controller.ControllerState.Usage.AskedForAccept = value;
			}
		}

		private LicenseHelper license;

		public void SaveStats(bool isRegistered)
		{
			// On the first save, the start date is set back by the days already used on the trial
			// license: 5 used days gives now minus 5 days.
			if (controller.ControllerState.Usage.UsageStart == null)
			{
				int usageDays = license.GetTrialLicenseUsageDays();
				controller.ControllerState.Usage.UsageStart = DateTime.Now.AddDays(-usageDays);
			}

			controller.ControllerState.Usage.AddUsageStats(controller.Rules.Count, isRegistered);
		}

		public void Submit()
		{
			var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			var timestamp = DateTime.Now.ToString("yyyyMMddhhmmss");

			//FORMAT: $Date,$Count,$Registered;$Date,$Count,$Registered

			string data = "";
			// Each unsent day becomes "key,ruleCount,flag", with flag 1 when registered, and
			// entries are joined by ";". For example, two days give "A,3,1;B,7,0".
			foreach (var day in controller.ControllerState.Usage.DaysUsage)
			{
				if (!day.Value.Submitted)
				{
					if (data != "")
					{
						data = data + ";";
					}
					data = data + day.Key +
						   "," + day.Value.RuleCount +
						   "," + (day.Value.Registered ? "1" : "0");
				}
			}

			// When no day is unsent, no request is made.
			if (data == "")
			{
				return;
			}

			// The same timestamp string goes into the key and is also sent as a form field.
			var key = DataPushValidationKey.Create(timestamp, data);

			var values = new Dictionary<string, string>
								{
									{ "key", key },
									{ "timestamp", timestamp },
									{ "data", data },
									{ "version", version }
								};

			var content = new FormUrlEncodedContent(values);
			HttpClient client = new HttpClient();
			client.PostAsync("https://www.vendor.example/umbraco/surface/DataPushSurface/Submit", content)
						.ContinueWith(
								(task) =>
								{
									// Any completed request purges the days, whatever its HTTP
									// status code; a faulted or cancelled post keeps them for the
									// next Submit. The continuation is scheduled on the caller's
									// synchronization context, so Submit must run on a thread that
									// has one, such as the UI thread.
									if (task.Status == TaskStatus.RanToCompletion)
									{
										controller.ControllerState.Usage.PurgeAllDays();
									}
								},
								TaskScheduler.FromCurrentSynchronizationContext());
		}
	}
}
