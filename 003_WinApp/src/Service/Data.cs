/*
 * Carries the storage settings returned by the configuration endpoint. SkuIconSync reads
 * StorageType to choose a Qiniu upload with token, or an Aliyun OSS upload using domain, region,
 * bucket and the access id, key and token. keyPrefix heads every object key.
 */
using Newtonsoft.Json;

namespace WinApp.Service;

public class Data
{
	private int _storageType;

	private string _domain;

	private string _region;

	private string _bucket;

	private string _accessId;

	private string _accessKey;

	private string _keyPrefix;

	private int _validDuration;

	private string _token;

	/// <summary>
	/// Only this property gets a different JSON name; the others bind to keys that match their own
	/// names.
	/// </summary>
	[JsonProperty("ost")]
	public int StorageType
	{
		get
		{
			return _storageType;
		}
		set
		{
			_storageType = value;
		}
	}

	public string? domain
	{
		get
		{
			return _domain;
		}
		set
		{
			_domain = value;
		}
	}

	public string? region
	{
		get
		{
			return _region;
		}
		set
		{
			_region = value;
		}
	}

	public string? bucket
	{
		get
		{
			return _bucket;
		}
		set
		{
			_bucket = value;
		}
	}

	public string? accessId
	{
		get
		{
			return _accessId;
		}
		set
		{
			_accessId = value;
		}
	}

	public string? accessKey
	{
		get
		{
			return _accessKey;
		}
		set
		{
			_accessKey = value;
		}
	}

	public string? keyPrefix
	{
		get
		{
			return _keyPrefix;
		}
		set
		{
			_keyPrefix = value;
		}
	}

	public int validDuration
	{
		get
		{
			return _validDuration;
		}
		set
		{
			_validDuration = value;
		}
	}

	public string? token
	{
		get
		{
			return _token;
		}
		set
		{
			_token = value;
		}
	}
}
