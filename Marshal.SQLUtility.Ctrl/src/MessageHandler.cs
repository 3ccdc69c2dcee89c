/*
 * Defines a callback type that takes a message string and a boolean focus flag.
 */
namespace Marshal.SQLUtility.Ctrl;

public delegate void MessageHandler(string msg, bool focus);
