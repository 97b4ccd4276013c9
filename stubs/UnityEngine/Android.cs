// Stand-in for the Android activity reached through Unity's AndroidJavaClass / AndroidJavaObject.
// It keeps the gold copy it is given, answers queries false, shows no ad, answers a purchase
// unpaid, and prints the other calls through Host.Log.
using System;

namespace UnityEngine
{
	public partial class AndroidJavaObject
	{
		string className;
		int gold;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		/// <summary>A command: printed as "activity: name(args)", except the gold copy it keeps.</summary>
		public void Call(string methodName, params object[] args)
		{
			if (methodName == "internalSaveGoldAmounts") { gold = Convert.ToInt32(args[0]); return; }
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
			if (methodName == "internalGetGoldAmounts") return (T)(object)gold;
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
