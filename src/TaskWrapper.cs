namespace Lotus.Threading
{
    /// <summary>
    /// Called when a task has been finished.  The task ID is passed as a parameter.
    /// </summary>
    public delegate void TaskFinishedDelegate(int taskId);

    /// <summary>
    /// Work run by a task; it takes no arguments and returns nothing.
    /// </summary>
    public delegate void ThreadTaskDelegate();
}
