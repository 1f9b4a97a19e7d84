/*
 * Wraps an elixir id together with its ElixirData. Building one changes SaveManager.maxSavesCount:
 * it is first set to countOfSaves when that is not -1, then modifySavesCount is added when
 * positive, with a floor of 0.
 */
using Assets.game.description;
using Assets.game.description.elixir;
using Assets.game.manager;

namespace Assets.game.hub.model
{
    ///gelixir.
    public class Elixir
    {
        ///gconstructor.
        public Elixir(string elixirId)
        {
            this.elixirId = elixirId;
            elixirData = DataRepo.elixirDataCollection[elixirId];
            // The set runs before the add. countOfSaves 2 with modifySavesCount 1 gives 3, and
            // countOfSaves -1 keeps the existing maximum before adding.
            SetSavesCount();
            ModifySavesCount();
        }

        ///gelixir id.
        public string elixirId { get; private set; }

        ///gelixir data.
        public ElixirData elixirData { get; private set; }

        ///gis modify saves.
        public bool IsModifySaves()
        {
            return elixirData.modifySavesCount > 0;
        }

        ///gmodify saves count.
        private void ModifySavesCount()
        {
            if (IsModifySaves())
            {
                SaveManager.maxSavesCount += elixirData.modifySavesCount;
                if (SaveManager.maxSavesCount < 0)
                {
                    SaveManager.maxSavesCount = 0;
                }
            }
           
        }

        ///gis set saves.
        public bool IsSetSaves()
        {
            // A countOfSaves of -1 or below means the current maximum is left unchanged.
            return elixirData.countOfSaves > -1;
        }

        ///gset saves count.
        private void SetSavesCount()
        {
            if (IsSetSaves())
            {
                SaveManager.maxSavesCount = elixirData.countOfSaves;
            }
        }
    }
}
