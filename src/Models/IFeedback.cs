/*
 * Contract for saving a feedback entry and reading all stored entries.
 */
using System.Collections.Generic;
using System.Web;

namespace prj.Models
{
    interface IFeedback
    {
        bool AddFeedback(feedback f);
        List<feedback> GetAllFeedback();
    }
}
