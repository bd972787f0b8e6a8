/// <summary>
/// Actions to run when a dialog ends, from Nothing (0) to End_Task (5).
/// </summary>
public enum DialogEndAction
{
    Nothing,
    Save_Trigger_Progress,
    Start_New_Task,
    Add_Task_Progress,
    End_Task_And_Save_Trigger_Progress,
    End_Task
}
