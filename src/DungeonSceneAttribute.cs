/*
 * Carries the dungeon, the stage and the optional user stage record that
 * DungeonScene.GenerateScene hands to the new scene.
 */
using UnityEngine;

//引数にこのクラスにあるフィールドを渡す
public class DungeonSceneAttribute : Attribute
{
    public DungeonSceneAttribute()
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

    public UserDungeonStageParam userDungeonStageParam
    {
        get;
        set;
    }

}
