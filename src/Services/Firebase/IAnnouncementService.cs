/*
 * Contract for signing in, reading the announcement collection as a list, and signing out.
 */
using WelneZa.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelneZa.Services.Firebase
{
    public interface IAnnouncementService
    {
        Task EnsureSignedIn();
        Task<List<Announcement>> ReadCollection();
        Task SignOut();
    }
}
