// Stand-in for the game's own classes (not rebuilt): the enemy records that the plug-in reads and writes,
// and the two methods that it patches.
using System.Collections.Generic;
using Actors.Enemies;
using UnityEngine;

namespace Actors.Enemies
{
    public enum EEnemy { Spider, DesertScorpion, ScorpionMiniboss, ExplodingForestSpider, Eyeballer, CochinConvoy, RollerSnake }
}

namespace Assets.Scripts.Actors.Enemies
{
    public class Enemy
    {
        public EnemyData data;

        /// <summary>Builds the enemy from its record.</summary>
        public void InitEnemy(EnemyData enemyData) => data = enemyData;
    }
}

/// <summary>One enemy kind's record: what it looks like and how it is sized.</summary>
public class EnemyData : ScriptableObject
{
    public EEnemy enemyName;
    public Material material;
    public AnimatedMeshScriptableObject animation;
    public Vector3 rendererOffset, rendererRotationOffset, colliderCenter;
    public float rendererScale, colliderRadius, overrideHeight;
}

public class AnimatedMeshScriptableObject : ScriptableObject
{
    public List<MeshAnimation> Animations = [];
}

/// <summary>One animation: a mesh for each frame.</summary>
public class MeshAnimation
{
    public List<Mesh> Meshes = [];
}

public class DataManager
{
    public static DataManager Instance;
    public List<EnemyData> unsortedEnemies;

    public DataManager() => Instance = this;

    /// <summary>Makes the given records the loaded enemy data.</summary>
    public void Load(List<EnemyData> enemies) => unsortedEnemies = enemies;
}
