/*
 * Declares the public class UnionType, which has no fields, properties or methods.
 */
using System.Linq.Expressions;
using Telrovik.DataModels;
using Telrovik.ReportingDataSource.Helpers;
using Telrovik.Repository;
using Telrovik.Utils;
using Telrovik.Utils.AnonymousTypes;
using System.Data.Entity;

namespace Telrovik.ReportingDataSource
{
	public class UnionType
	{
	}
}
