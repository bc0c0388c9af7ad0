/// <summary>
/// Key-value persistence contract for int, bool, string and double values; each type has a getter,
/// a getter with a fallback default and a setter, alongside Has and Save.
/// </summary>
internal interface IDataStorage {
  bool Has(string key);
  void Save();

  int GetInt(string key);
  int GetInt(string key, int defaultValue);
  void SetInt(string key, int value);

  bool GetBool(string key);
  bool GetBool(string key, bool defaultValue);
  void SetBool(string key, bool value);

  string GetString(string key);
  string GetString(string key, string defaultValue);
  void SetString(string key, string value);

  double GetDouble(string key);
  double GetDouble(string key, double defaultValue);
  void SetDouble(string key, double value);
}
