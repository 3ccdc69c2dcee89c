/*
 * Defines a callback type that receives a single status string.
 */
namespace Marshal.SQLUtility.Ctrl;

public delegate void ReportStatusDelegate(string status);
