/// <summary>
/// Two data rows: a monster placed on a scene node with level, stat rate multipliers and
/// immunities, and a base monster's id, name, types and images.
/// </summary>
public class SceneModel
{
    public int id;
    public int scenenodeid;
    public int monsterId;
    public string name;
    public int level;
    public int monsterType;
    public int monsterLocation;
    public float atkRate;
    public float spAtkRate;
    public float bloodRate;
    public float defRate;
    public int[] immune;
}

public class BaseMonster
{
    public int ID;
    public string name;
    public int[] type;
    public string head;
    public string avatar;
}
