/*
 * Holds the view given to a presenter and declares the lifecycle steps every subclass implements.
 */
namespace ShogiExplorer.Presenters
{
	public abstract class PresenterBase<T>
	{
		protected T view;
		public abstract void Initialize();
		public abstract void Resume();
		public abstract void Pause();
		public abstract void Destory();
		public PresenterBase(T view)
		{
			this.view = view;
		}
	}
}
