/*
 * Checks how the app refreshes and keeps its data. A local HttpListener serves the bundled CSV
 * files plus one extra GB product; the app started against it must show that product, and so must
 * a second start with the server stopped, from what the first stored. Other tests check that
 * RemoteDataService gives null for an empty address or a failed download, that a
 * CachingDataService keeps its last list when a fetch gives null, and that CacheDirectoryCache
 * reads back what it stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Akavache;
using Lormenix.VolumeCalculator.DTOs;
using Lormenix.VolumeCalculator.Models;
using Lormenix.VolumeCalculator.Services.Caching;
using Lormenix.VolumeCalculator.Services.DataServices;
using Xunit;

namespace Lormenix.VolumeCalculator.Tests
{
    public class RefreshTests
    {
        /// <summary>
        /// The data server on 127.0.0.1:8085: the bundled files, with one GB product more.
        /// </summary>
        private static HttpListener StartDataServer()
        {
            var files = new Dictionary<string, string>();
            foreach (var name in new[] { "countries.csv", "approvals.csv", "products.csv", "product_descriptions.csv" })
            {
                // The files come from the app assembly's embedded resources, so the served data
                // matches the bundled copy except for the line added below.
                using (var reader = new StreamReader(typeof(App).Assembly.GetManifestResourceStream("Lormenix.VolumeCalculator.Resources.Cache." + name)))
                    files["/" + name] = reader.ReadToEnd();
            }
            // A 600 ml GB product that the bundled data lacks; finding its name on the products
            // page proves the data came from this server.
            files["/products.csv"] += "GB,Lormenix Hybrid 600,Epoxy,Professional,https://www.lormenix.example/gb/hybrid-600,hybrid_600.png,600\n";

            var listener = new HttpListener { Prefixes = { "http://localhost:8085/" } };
            listener.Start();
            Task.Run(async () =>
            {
                // After Stop the awaited GetContextAsync ends with an exception, which ends this
                // task; nothing awaits it.
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    // A path not in the table gets an empty body.
                    var body = Encoding.UTF8.GetBytes(files.GetValueOrDefault(context.Request.Url.AbsolutePath, ""));
                    // The status is set before the body is written because writing sends the
                    // headers, after which it can no longer change.
                    context.Response.StatusCode = files.ContainsKey(context.Request.Url.AbsolutePath) ? 200 : 404;
                    context.Response.OutputStream.Write(body);
                    context.Response.Close();
                }
            });
            return listener;
        }

        [Fact]
        public void StartRefreshesFromTheDataServerAndTheCacheKeepsItBetweenStarts()
        {
            var server = StartDataServer();
            PhoneSession phone;
            try
            {
                // The server runs only while Accepted drives the first start, so the refresh has
                // to happen during it; finally stops the server even if the start throws.
                phone = PhoneSession.Accepted();
            }
            finally
            {
                server.Stop();
            }
            // The server is stopped by now, so the new product shown here was fetched during the
            // start.
            phone.Run("type", "label: Quantity", "10", below: 1);
            Assert.Contains("label: Lormenix Hybrid 600", phone.Run("tap", "button: View Products"));

            // A second start on the same data folder, with no server, must still list the product,
            // read back from what was stored.
            var secondStart = new PhoneSession();
            secondStart.Run("wait 1");
            secondStart.Run("type", "label: Quantity", "10", below: 1);
            Assert.Contains("label: Lormenix Hybrid 600", secondStart.Run("tap", "button: View Products"));
        }

        [Fact]
        public async Task RemoteDataServiceGivesNullForAnEmptyUrlAndAFailedDownload()
        {
            var remote = new RemoteDataService(new CSVStreamDeserializer());
            Assert.Null(await remote.GetListAsync<Country>(""));
            // Nothing listens on this port in this test, so the download fails and must give null
            // rather than throw.
            Assert.Null(await remote.GetListAsync<Country>("http://127.0.0.1:8085/countries.csv"));
        }

        /// <summary>
        /// Get always gives null, so every fetch fails and only the list Prime publishes remains.
        /// </summary>
        private class ProductsWithNoDownload : CachingDataService<IEnumerable<ProductDto>>
        {
            public ProductsWithNoDownload() : base(BlobCache.LocalMachine, "products.csv") { }

            protected override Task<IEnumerable<ProductDto>> Get() => Task.FromResult<IEnumerable<ProductDto>>(null);

            protected override IEnumerable<ProductDto> DeserializeStream(Stream stream) =>
                new CSVStreamDeserializer().DeserializeList<ProductDto>(stream);
        }

        [Fact]
        public void DataServiceKeepsItsResultWhenAFetchGivesNullAndHandsItToANewSubscriber()
        {
            TestSetup.NewDataFolder();
            var products = new ProductsWithNoDownload();
            var received = new List<IEnumerable<ProductDto>>();
            products.Subscribe(x => received.Add(x));
            // Prime publishes once; the Refresh that follows gets null and must neither publish
            // nor clear that list.
            products.Prime();

            products.Refresh();
            IEnumerable<ProductDto> current = null;
            // A late subscriber is handed the kept list at once, the same instance the first
            // subscriber got.
            products.Subscribe(x => current = x);

            Assert.Single(received);
            Assert.Same(received[0], current);
        }

        [Fact]
        public void CacheDirectoryCacheReadsBackWhatItStoredAndDefaultForAMissingKey()
        {
            TestSetup.NewDataFolder();
            var cache = new CacheDirectoryCache();
            // A key holding a slash and a colon must still read back as the same list.
            cache.Add("feeds/products:GB", new List<int> { 300, 410 });

            Assert.Equal(new List<int> { 300, 410 }, cache.Get<List<int>>("feeds/products:GB"));
            // A key never added gives the type's default, null for a list, not an exception.
            Assert.Null(cache.Get<List<int>>("feeds/approvals"));
        }
    }
}
