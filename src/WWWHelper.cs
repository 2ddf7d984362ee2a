/*
 * Holds the base server URL that the chat and promo code requests append their script paths to; it
 * is a static field that can be changed, not a constant.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Com.Google.Android.Gms.Games.Stats;



public class WWWHelper {

    public static string  GameURL =  "http://gameserver.example/MyMyValerka/";
    
}
