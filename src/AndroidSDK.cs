/*
 * Empty Android subclass of SDKInterface that declares no members of its own.
 */
using UnityEngine;
using quicksdk;
public class AndroidSDK : SDKInterface
{

}
