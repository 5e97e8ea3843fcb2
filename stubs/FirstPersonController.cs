// Plain stand-in for Unity's Standard Assets first-person controller: the game only turns it on
// and off, so it does nothing here.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour { }
}
