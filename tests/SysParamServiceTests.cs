/*
 * Drives the parameter service and category repository through a provider built for each test,
 * checking saves, the validation order, paging, lookups, deletes and creator tracking. Each test
 * saves into the system category that the constructor creates, under an application id that no
 * other test uses.
 */
using GALREVAN.Dictionary.Entities;
using GALREVAN.Dictionary.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace GALREVAN.Dictionary.SystemParameters.Business.Tests
{
	public class SysParamServiceTests
	{
		private readonly Guid _app = Guid.NewGuid();
		private readonly Guid _actor = Guid.NewGuid();
		private readonly ISysParamService _service;
		private readonly ISysParamCategoryRepository _categories;
		private readonly SysParamCategory _system;

		public SysParamServiceTests()
		{
			var scope = new ServiceCollection()
				.RegisterSysParamServiceComponents(new ConfigurationBuilder().Build())
				.BuildServiceProvider()
				.CreateScope();
			_service = scope.ServiceProvider.GetRequiredService<ISysParamService>();
			_categories = scope.ServiceProvider.GetRequiredService<ISysParamCategoryRepository>();
			// The constructor cannot await, so .Result blocks until the category exists; every
			// parameter the helpers build points at it.
			_system = _categories.SaveAsync(_app, new SysParamCategory() { Key = SysParamConstants.Type_System }, _actor).Result;
		}

		private SysParam Param(String key, String value)
		{
			return new SysParam() { CategoryId = _system.Id, Key = key, Value = value };
		}

		private Task<SysParamModel> Save(String key, String value, Guid? app = null, Guid? actor = null)
		{
			// An unset app or actor falls back to the test's own id, so a call that passes only
			// one of them changes just that one.
			return _service.SaveAsync(app ?? _app, Param(key, value), actor ?? _actor);
		}

		private Task<IEnumerable<SysParamModel>> ListSystem()
		{
			return _service.ListSysParamsByCategoryAsync(_app, SysParamConstants.Type_System);
		}

		[Fact]
		public async Task SaveAsync_CarriesCategoryKey_AndIsListedInItsApplicationOnly()
		{
			var saved = await Save("max-size", "10");
			// The same key under another application is allowed, and the parameter must not show
			// up in this application's list, so the Single below holds.
			await Save("max-size", "20", Guid.NewGuid());

			Assert.Equal(SysParamConstants.Type_System, saved.CategoryKey);
			var listed = Assert.Single(await ListSystem());
			Assert.Equal((saved.Id, "10", SysParamConstants.Type_System), (listed.Id, listed.Value, listed.CategoryKey));
			Assert.Empty(await _service.ListSysParamsByCategoryAsync(_app, "missing"));
		}

		[Fact]
		public async Task SaveAsync_RejectsInOrder_AndLetsAParameterKeepItsKey()
		{
			var saved = await Save("max-size", "10");
			async Task<String> Code(String key, String value) => (await Assert.ThrowsAsync<ArgumentException>(() => Save(key, value))).Message;

			// Each call breaks two rules at once to fix the order: a blank value with a null key
			// must report ValueMissing, so the value is checked first; a whitespace key counts as
			// missing.
			Assert.Equal("ValueMissing", await Code(null, " "));
			Assert.Equal("KeyMissing", await Code(" ", "1"));
			Assert.Equal("KeyWrongFormat", await Code("max size", "1"));
			Assert.Equal("KeyExists", await Code("max-size", "1"));
			// Saving the stored parameter again under its own id must not trigger KeyExists,
			// unlike the new one above.
			saved.Value = "20";
			await _service.SaveAsync(_app, saved, _actor);
			Assert.Equal("20", (await _service.FindByKeyAsync(_app, "max-size")).Value);
		}

		[Fact]
		public async Task SaveManyAsync_CarriesCategoryKeys_AndOneBadEntryStoresNothing()
		{
			var saved = await _service.SaveAsync(_app, new[] { Param("a", "1"), Param("b", "2") }, _actor);
			Assert.All(saved, x => Assert.Equal(SysParamConstants.Type_System, x.CategoryKey));

			// "d" has an empty value, so the whole batch fails, and "c" must not be stored even
			// though it is valid and comes first.
			await Assert.ThrowsAsync<ArgumentException>(() => _service.SaveAsync(_app, new[] { Param("c", "3"), Param("d", "") }, _actor));
			Assert.Equal(new[] { "a", "b" }, (await ListSystem()).Select(x => x.Key));
		}

		[Fact]
		public async Task GetAllAsync_PagesInKeyOrder()
		{
			foreach (var key in new[] { "c", "a", "b" })
			{
				await Save(key, "1");
			}
			var page = await _service.GetAllAsync(_app, new SysParamQueryModel() { CurrentPage = 2, PageSize = 2 });
			// Keys saved as c, a, b sort to a, b, c; page 2 of size 2 skips two and leaves only c.
			Assert.Equal("c", Assert.Single(page.Content).Key);
		}

		[Fact]
		public async Task FindsAndListsByIdKeyAndValue_InTheApplicationOnly()
		{
			var a = await Save("a", "va");
			var b = await Save("b", "vb");

			Assert.Equal(a.Id, (await _service.FindAsync(_app, a.Id)).Id);
			// A known id under another application gives null rather than an exception.
			Assert.Null(await _service.FindAsync(Guid.NewGuid(), a.Id));
			Assert.Equal(b.Id, (await _service.FindByKeyAsync(_app, "b")).Id);
			Assert.Equal(a.Id, (await _service.FindByValueAsync(_app, "va")).Id);
			Assert.Equal(new[] { a.Id }, (await _service.ListByIdsAsync(_app, new[] { a.Id })).Select(x => x.Id));
			Assert.Equal(new[] { b.Id }, (await _service.ListByKeysAsync(_app, new[] { "b" })).Select(x => x.Id));
		}

		[Fact]
		public async Task DeletesOneAndMany_AndAMissingIdIsNotFound()
		{
			var a = await Save("a", "1");
			var b = await Save("b", "1");
			var c = await Save("c", "1");

			Assert.Equal(a.Id, (await _service.DeleteAsync(_app, a.Id, _actor)).Id);
			// DeleteManyAsync returns one entry per deleted id, here two.
			Assert.Equal(2, (await _service.DeleteManyAsync(_app, new[] { b.Id, c.Id }, _actor)).Count());
			Assert.Empty(await ListSystem());
			var error = await Assert.ThrowsAsync<ArgumentException>(() => _service.DeleteAsync(_app, a.Id, _actor));
			Assert.Equal(ISysParamService.Message_SysParamNotFound, error.Message);
		}

		[Fact]
		public async Task FindByUserId_GivesOnlyWhatTheActorFirstSaved()
		{
			var mine = await Save("a", "1");
			var theirs = await Save("b", "1", actor: Guid.NewGuid());
			theirs.Value = "2";
			// _actor updates the other actor's parameter, yet it stays credited to its first saver
			// and is left out of _actor's list.
			await _service.SaveAsync(_app, theirs, _actor);

			Assert.Equal(new[] { mine.Id }, (await _service.FindByUserId(_app, _system.Id, _actor)).Select(x => x.Id));
		}

		[Fact]
		public async Task Categories_FoundByIdAndKey_ListedById_AndAMissingOneIsNotFoundOnDelete()
		{
			var ui = await _categories.SaveAsync(_app, new SysParamCategory() { Key = SysParamConstants.Type_UiSettings }, _actor);

			Assert.Equal(ui.Id, (await _categories.FindAsync(_app, SysParamConstants.Type_UiSettings)).Id);
			// Category lookups by id are scoped too, so another application finds nothing.
			Assert.Null(await _categories.FindAsync(Guid.NewGuid(), ui.Id));
			var listed = await _categories.GetAllAsync(_app, new SysParamCategoryQueryModel() { CurrentPage = 1, PageSize = 10, ListId = new[] { ui.Id } });
			Assert.Equal(ui.Id, Assert.Single(listed.Content).Id);
			await _categories.DeleteAsync(_app, ui.Id, _actor);
			// Deleting the same category id a second time gives the repository's not-found
			// message.
			var error = await Assert.ThrowsAsync<ArgumentException>(() => _categories.DeleteAsync(_app, ui.Id, _actor));
			Assert.Equal(ISysParamCategoryRepository.Message_CategoryNotFound, error.Message);
		}
	}
}
