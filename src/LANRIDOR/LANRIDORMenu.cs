/*
 * Declares an empty LANRIDORMenu component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace LANRIDOR
{
    public class LANRIDORMenu : MonoBehaviour
    {

    }
}
