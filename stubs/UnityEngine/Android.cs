// Stand-in for the Android activity reached through Unity's AndroidJavaClass / AndroidJavaObject.
// It keeps the gold copy it is given (in a file under the persistent data path, as the device keeps it), answers queries false, shows no ad, answers a purchase
// unpaid, and prints the other calls through Host.Log.
using System;
using System.IO;

namespace UnityEngine
{
	public partial class AndroidJavaObject
	{
		string className;
		static string goldFile { get { return Path.Combine(Application.persistentDataPath, "ActivityGold.txt"); } }

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		/// <summary>A command: printed as "activity: name(args)", except the gold copy it keeps.</summary>
		public void Call(string methodName, params object[] args)
		{
			if (methodName == "internalSaveGoldAmounts") { File.WriteAllText(goldFile, Convert.ToInt32(args[0]).ToString()); return; }
			Host.Log("activity: " + methodName + "(" + string.Join(", ", args) + ")");
			if (methodName == "internalPurchase")
			{
				GameObject target = Host.Find((string)args[0]);
				if (target != null) target.SendMessage("onPurchaseResult", "0");
			}
		}

		/// <summary>A query: internalGetGoldAmounts gives the kept gold; every other answers false / 0 / null.</summary>
		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName == "internalGetGoldAmounts") return (T)(object)(File.Exists(goldFile) ? int.Parse(File.ReadAllText(goldFile)) : 0);
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			return fieldName == "currentActivity" ? (T)(object)Host.activity : default(T);
		}
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
