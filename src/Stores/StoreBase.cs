/*
 * Runs a derived store's Initialize at most once, as a task created on the first Load; every later
 * Load awaits that same task, and its failure too.
 */
using System;
using System.Threading.Tasks;

namespace WelneZa.Stores
{
    public abstract class StoreBase
    {
        protected readonly Lazy<Task> _initializeLazy;

        protected StoreBase()
        {
            _initializeLazy = new Lazy<Task>(() =>
            {
                return Task.Factory.StartNew(() => Initialize());
            });
        }

        public async Task Load()
        {
            await _initializeLazy.Value;
        }

        protected abstract void Initialize();
    }
}
