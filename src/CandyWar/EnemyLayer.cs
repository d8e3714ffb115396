/*
 * Gives each spawned enemy a z depth from fixed slot tables, so enemies of the same size do not
 * share a depth. The constructor builds ten slots for each size from 4 down to 1. InsertEnemy
 * takes the first free slot for that size and writes its depth into the enemy's z. A slot counts
 * as free while its enemy compares equal to null, which in Unity includes a destroyed GameObject,
 * so slots come back when enemies die.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CandyWar
{
  public class EnemyLayer
  {
    public static readonly int maxLayer = 4;
    public static readonly int depthCountInEachLayer = 10;
    private readonly float _startDepth = 200.0f;
    private class DepthInfo
    {
      public float depth;
      public GameObject enemy;
    }
    private Dictionary<int, List<DepthInfo>> _container = new Dictionary<int, List<DepthInfo>>();
    public EnemyLayer()
    {
      float depth = _startDepth;
      // Depth runs down one sequence: size 4 takes 200, 196 ... 164, size 3 takes 160 down to 133
      // in steps of 3, size 2 takes 130 to 112 and size 1 takes 110 to 101. Larger sizes sit at
      // larger z and the ranges never overlap.
      for (int enemySize = maxLayer; enemySize >= 1; enemySize--)
      {
        var dInfoList = new List<DepthInfo>();
        for (int i = 0; i < depthCountInEachLayer; i++)
        {
          var dInfo = new DepthInfo
          {
            enemy = null,
            depth = depth
          };
          depth -= enemySize;
          dInfoList.Add(dInfo);
        }
        _container.Add(enemySize, dInfoList);
      }
    }

    private DepthInfo GetEmptyDepthInfo(int size)
    {
      // Returns null for a size outside 1 to 4, or when all ten slots hold live enemies.
      DepthInfo result = null;
      List<DepthInfo> depthInfoList = null;
      if (!_container.TryGetValue(size, out depthInfoList))
        return result;
      foreach (var info in depthInfoList)
      {
        if (info.enemy == null)
        {
          result = info;
          break;
        }
      }
      return result;
    }

    public bool HasEmptyDepth(int size)
    {
      return GetEmptyDepthInfo(size) != null;
    }

    //insert enemy in proper depth
    public bool InsertEnemy(GameObject enemy, int size)
    {
      if (enemy == null)
        return false;
      var dInfo = GetEmptyDepthInfo(size);
      if (dInfo == null)
        return false;
      var pos = enemy.transform.position;
      pos.z = dInfo.depth;
      enemy.transform.position = pos;
      dInfo.enemy = enemy;
      return true;
    }
  }
}
