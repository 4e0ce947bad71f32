namespace TALVORA.Common
{
	// クラスごとのログ出力切り替え用の型 (派生クラスが自分を T にする)
	public class Verbose<T> where T : Verbose<T>
	{
	}
}
