namespace Solvinix.JalsaDexPb {
  /// <summary>
  /// Names of the environment variables the app hands to the engine process (AiProcessParameter.Envs).
  /// </summary>
  public static class SDKEnv_Key {
    public const string SdkEnvKeyTestLog = "SDK_ENV_TEST_LOG";
    public const string SdkEnvKeyApiPort = "SDK_ENV_API_PORT";
    public const string SdkEnvKeyApiBaseUrl = "SDK_ENV_API_BASE_URL";
    public const string SdkEnvKeyAppPort = "SDK_ENV_APP_PORT";
    public const string SdkEnvKeyAppBrand = "SDK_ENV_APP_BRAND";
  }
}
