/*
 * Declares an empty class named iOSSDK, with no members or behavior.
 */
using UnityEngine;
public class iOSSDK {

}
