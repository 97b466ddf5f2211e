/*
 * Implements the feedback repository over one entity context created with each instance.
 * AddFeedback saves immediately and turns any exception into false. GetAllFeedback returns every
 * feedback row as a list, or null if the query throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace prj.Models
{
    public class MyFeedback: IFeedback
    {
        Database1Entities1 myEntities = new Database1Entities1();

        public bool AddFeedback(feedback f)
        {
            try
            {
                myEntities.feedbacks.Add(f);
                myEntities.SaveChanges();


            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public List<feedback> GetAllFeedback()
        {
            try
            {
                return myEntities.feedbacks
        .Select(x => x).ToList();
            }
            catch (Exception)
            {
                return null;
            }

        }
    }
}
