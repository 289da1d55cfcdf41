// Plain stand-in of the app store that MDIAP buys through (not the store): every purchase answers
// unpaid, unless a test's own call to Pay has marked that product paid.
using System.Collections.Generic;
using UnityEngine;

public static class AppStore
{
    static HashSet<string> paid = new HashSet<string>();

    internal static void Reset() => paid = new HashSet<string>();

    /// <summary>For tests only: the next purchase of this product is paid.</summary>
    public static void Pay(string productId) => paid.Add(productId);

    public static bool Purchase(string productId)
    {
        bool done = paid.Remove(productId);
        Engine.Print("store: " + productId + (done ? " paid" : " not paid"));
        return done;
    }
}
