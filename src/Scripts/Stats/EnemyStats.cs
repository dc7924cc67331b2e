/*
 * Holds one enemy's serializable stats; EnemyControl reads HP and Hurt at start and uses type to
 * pick its achievement counters.
 */
using UnityEngine;

public class EnemyStats : MonoBehaviour
{
    public Properties properties;

    [System.Serializable]
    public class Properties
    {
        public int type;
        public int id;         //ID:1:蝙蝠 2:蜘蛛(地) 3:乌龟 4:岩浆石
        public int HP;
        public int Hurt;
        public int SpriteID;
        public float Velocity;
        public float Param0;
        public float Param1;
    }
}
