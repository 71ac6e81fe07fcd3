using System;

/// <summary>
/// One tutorial pop-up: its id, the character's Spine animation, and its text per language
/// (Message plus the language suffix, which TutorialInfo reads by reflection).
/// </summary>
[Serializable]
public class TutorialMessage
{
    public int Id;
    public string CharacterState;
    public string Message;

    public string Message_SC;

    public string Message_TC;

    public string Message_J;

    public string Message_K;

    public string Message_TR;

    public string Message_G;

    public string Message_S;

    public string Message_F;

    public string Message_P;

    public string Message_R;

    public string Message_PL;

    public string Message_IT;
}
