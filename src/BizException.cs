/*
 * An exception that carries a ResultMessage beside Message. The plain message constructors copy
 * the message there, using the COM_MSG_SYSTEM_FAILURE key when it is null or empty.
 */
using System;


public class BizException : Exception
{
	private string _resultMessage;
	public BizException() : base() { }

	public BizException(string message): base(message) {
		
		_resultMessage = message;

		if (string.IsNullOrEmpty(message)) {
			_resultMessage = "COM_MSG_SYSTEM_FAILURE";
		}
	}

	/// <summary>
	/// Neither format-based constructor sets ResultMessage, so it stays null.
	/// </summary>
	public BizException(string format, params object[] args): base(string.Format(format, args)) { }

	public BizException(string message, Exception inner): base(message, inner) {
		
		_resultMessage = message;

		if (string.IsNullOrEmpty(message)) {
			_resultMessage = "COM_MSG_SYSTEM_FAILURE";
		}
	}

	public BizException(string format, Exception inner, params object[] args): base(string.Format(format, args), inner) { }

	public string ResultMessage {
		get {
			return this._resultMessage;
		}
		set {
			this._resultMessage = value;
		}
	}
}
