/*
 * Maps an enemy size to its scale (size 1 stays 1, otherwise size * 0.75) and to the 2^(size-1)
 * size-1 units it splits into.
 */
using UnityEngine;
namespace CandyWar
{
  public static class EnemyUtil
  {
    public static void ApplySize(Transform enemy, int size)
    {
      if (size == 1)
      {
        enemy.localScale = Vector3.one;
      }
      else
      {
        enemy.localScale = Vector3.one * size * 0.75f;
      }
    }

    public static int CalcContainedEnemiesForSize(int size)
    {
      return 1 << (size - 1);
    }
  }
}
