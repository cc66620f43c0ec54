/// <summary>
/// Callback that receives the response button that closed a dialog.
/// </summary>
public delegate void DialogResponseDelegate(DialogResponse response);
