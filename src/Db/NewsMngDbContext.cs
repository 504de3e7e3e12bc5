using GALREVAN.NewsMng.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;

namespace GALREVAN.NewsMng.Db
{
    /// <summary>
    /// The module's own tables: royalty funds and article relations. Lists and objects are stored
    /// as JSON text.
    /// </summary>
    public class NewsMngDbContext : DbContext
    {
        public NewsMngDbContext(DbContextOptions<NewsMngDbContext> options) : base(options)
        {
        }

        public DbSet<RoyaltyFundEntity> RoyaltyFunds { get; set; }
        public DbSet<ArticleCategoryRelationEntity> ArticleCategoryRelations { get; set; }

        /// <summary>
        /// The text at a path of a JSON column, read in the query with JSON_VALUE.
        /// </summary>
        public static string JsonValue(string json, string path) => throw new NotSupportedException();

        /// <summary>
        /// Some reads are not tracked and attach what they change, so a save leaves nothing
        /// tracked for the next call in the same scope.
        /// </summary>
        public override async Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
        {
            try
            {
                return await base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
            }
            finally
            {
                ChangeTracker.Clear();
            }
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.HasDbFunction(typeof(NewsMngDbContext).GetMethod(nameof(JsonValue))).IsBuiltIn().HasName("JSON_VALUE");

            modelBuilder.Entity<RoyaltyFundEntity>(entity =>
            {
                entity.ToTable("RoyaltyFunds");
                entity.HasKey(x => x.Id);
                entity.HasIndex(x => new { x.ApplicationId, x.ArticleId });
                entity.Ignore(x => x.StatusObj);
                AsJson(entity.Property(x => x.ArticleAuthors));
                AsJson(entity.Property(x => x.RoyaltyFundDetails));
                AsJson(entity.Property(x => x.MetadataContentObjs));
            });

            modelBuilder.Entity<ArticleCategoryRelationEntity>(entity =>
            {
                entity.ToTable("ArticleCategoryRelations");
                entity.HasKey(x => x.Id);
                entity.HasIndex(x => new { x.ApplicationId, x.ArticleId, x.ObjectId, x.RelationType });
                entity.Ignore(x => x.RelatedObj);
                entity.Ignore(x => x.RelatedObj2);
            });
        }

        private static void AsJson<T>(PropertyBuilder<T> property)
        {
            property.HasConversion(
                value => JsonConvert.SerializeObject(value),
                json => JsonConvert.DeserializeObject<T>(json),
                new ValueComparer<T>(
                    (a, b) => JsonConvert.SerializeObject(a) == JsonConvert.SerializeObject(b),
                    value => JsonConvert.SerializeObject(value).GetHashCode(),
                    value => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value))));
        }
    }

    /// <summary>
    /// The "NewsDBSettings" configuration section.
    /// </summary>
    public class NewsDBSettings
    {
        public string ConnectionString { get; set; }
    }
}
