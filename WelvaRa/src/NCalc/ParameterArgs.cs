/*
 * Event data for passing back a parameter value; assigning Result, even null, sets HasResult, so a
 * null answer differs from no answer.
 */
using System;

namespace NCalc
{
    public class ParameterArgs :
        EventArgs
    {
        #region Fields (1) 

        private object _result;

        #endregion Fields 

        #region Properties (2) 

        public object Result
        {
            get { return _result; }
            set 
            { 
                _result = value;
                HasResult = true;
            }
        }

        public bool HasResult { get; set; }

        #endregion Properties 
    }
}
