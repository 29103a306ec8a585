// Stand-in for the billing SDK: a payment answers unpaid unless a test sets TestAnswerPaid.
using System;
using System.Reflection;
using UnityEngine;

public static class BillingManager
{
    public static bool TestAnswerPaid;

    public static void Pay(CostInfo cost, Action<bool> onResult)
    {
        Debug.Log("Billing Pay " + cost.payCode + " " + cost.value + " " + cost.type + " paid:" + TestAnswerPaid);
        onResult(TestAnswerPaid);
    }

    public static string VersionCode()
    {
        return typeof(BillingManager).Assembly.GetName().Version.ToString();
    }

    public static string TitleName()
    {
        return typeof(BillingManager).Assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title;
    }

    public static void ExitGame()
    {
        Application.Quit();
    }
}
