using System;
using System.Collections.Generic;

namespace Library.Linq.Filter
{
    /// <summary>
    /// 过滤条件列表，按顺序连接
    /// </summary>
    [Serializable]
    public class FilterColumnList : List<FilterColumn>
    {
    }
}
