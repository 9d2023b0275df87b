/*
 * Wraps LiteDB storage. Each method opens a LiteRepository on the default connection string, runs
 * one operation on T's collection and disposes the repository, so no connection stays open between
 * calls.
 */
using LiteDB;
using System.Collections.Generic;

namespace WelneZa.Util
{
    public class DataAccess
    {
        public void Insert<T>(ref T item)
        {
            using (var repo = new LiteRepository(ConnectionHelper.GetString()))
            {
                repo.Insert(item);
            }
        }

        public List<T> GetAll<T>()
        {
            using (var repo = new LiteRepository(ConnectionHelper.GetString()))
            {
                return repo.Query<T>().ToList();
            }
        }

        /// <summary>
        /// Update returns false when no stored document has the item's id. Upsert inserts such an
        /// item instead and returns true only for an insert.
        /// </summary>
        public bool Update<T>(ref T item)
        {
            using (var repo = new LiteRepository(ConnectionHelper.GetString()))
            {
                return repo.Update(item);
            }
        }

        public bool Upsert<T>(ref T item)
        {
            using (var repo = new LiteRepository(ConnectionHelper.GetString()))
            {
                return repo.Upsert(item);
            }
        }

        public bool Delete<T>(ObjectId objectId)
        {
            using (var repo = new LiteRepository(ConnectionHelper.GetString()))
            {
                return repo.Delete<T>(objectId);
            }
        }
    }
}
