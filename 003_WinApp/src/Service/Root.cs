/*
 * Wraps the configuration response as a status, the msg text and the data payload;
 * FetchStorageConfigAsync passes Payload on only when status is 0.
 */
using Newtonsoft.Json;

namespace WinApp.Service;

public class Root
{
	private int _status;

	private string _message;

	private Data _payload;

	public int status
	{
		get
		{
			return _status;
		}
		set
		{
			_status = value;
		}
	}

	[JsonProperty("msg")]
	public string? Message
	{
		get
		{
			return _message;
		}
		set
		{
			_message = value;
		}
	}

	[JsonProperty("data")]
	public Data Payload
	{
		get
		{
			return _payload;
		}
		set
		{
			_payload = value;
		}
	}
}
