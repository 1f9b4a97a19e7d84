/*
 * Pool contract with one method, ReturnObj, that takes back any System.Object.
 */
using System;

namespace TalteRel.common.pool {
    public interface IObjectPool {
        void ReturnObj(Object obj);
    }
}
