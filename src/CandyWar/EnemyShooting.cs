/*
 * A component type with no fields or methods of its own.
 */
using UnityEngine;

namespace CandyWar
{
  public class EnemyShooting : MonoBehaviour
  {
    
  }
}
