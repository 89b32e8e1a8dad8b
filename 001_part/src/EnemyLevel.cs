/// <summary>
/// How clever an AI enemy is. Set per prefab on ai_HP_manger.PlantLevel; at the default, Easy,
/// ai_thinking_and_fire never moves while the way ahead is blocked.
/// </summary>
public enum EnemyLevel
{
	Easy,
	Normal,
	Hard
}
