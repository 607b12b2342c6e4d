/*
 * Holds the stage and dungeon that AutoBattleScene.GenerateScene hands to the new scene.
 */
using UnityEngine;

public class AutoBattleSceneAttribute : Attribute
{
    public AutoBattleSceneAttribute()
    {

    }

    //インスタンス変数の定義
    public DungeonStageParam dungeonStage
    {
        get;
        set;
    }

    public DungeonParam dungeonParam
    {
        get;
        set;
    }
}
