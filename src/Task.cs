/// <summary>
/// Callback type taking no arguments and returning nothing, declared in the global namespace.
/// </summary>
public delegate void Task();
