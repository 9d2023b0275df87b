using System;
using System.Threading.Tasks;

namespace WelneZa.Stores
{
    public abstract class StoreBase
    {
        protected readonly Lazy<Task> _initializeLazy;
        protected abstract void Initialize();

        protected StoreBase()
        {
            // Lazy makes Initialize start only once. Every Load awaits the same task and sees its
            // exception.
            _initializeLazy = new Lazy<Task>(() => Task.Factory.StartNew(Initialize));
        }

        public async Task Load()
        {
            await _initializeLazy.Value;
        }
    }
}
