/*
 * Empty MonoBehaviour component; declares no fields, methods or behavior.
 */
using UnityEngine;

public class GCManager : MonoBehaviour
{
}
