/// <summary>
/// シングルトンの基底.
/// </summary>
public class	Singleton< T > where T : class, new() {
	public	static readonly T instance = new T ();
}
