/*
 * Empty iOS subclass of SDKInterface that declares no members of its own.
 */
using UnityEngine;
using quicksdk;
public class IOSSDK : SDKInterface
{
}
