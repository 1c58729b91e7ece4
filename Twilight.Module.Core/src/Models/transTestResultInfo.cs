/*
 * Serializable pair of a result's database id and UUID, used as one entry in the
 * TransferTestResult list.
 */
using System;

//Used for Testdata transfer

namespace Twilight.Module.Core.Models
{
    [Serializable]
    public class transTestResultInfo
    {
        private int _id;
        private string _uuid;

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string UUID
        {
            get { return _uuid; }
            set { _uuid = value; }
        }
    }
}
