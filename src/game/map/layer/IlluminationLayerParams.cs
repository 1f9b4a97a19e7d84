namespace Assets.game.map.layer {
    /// <summary>
    /// Every entry is a parameter key. Changing a value string stops data that uses the old key
    /// from matching.
    /// </summary>
    public static class IlluminationLayerParams {
        /// <summary>
        /// The constant name is spelled differently from its value; only the value string takes
        /// part in comparisons.
        /// </summary>
        public const string FLIKERING = "flickering"; // значение параметра мигает осветитель или нет
        public const string FLIKERING_TIME = "flickering_time"; // длительность одного мигания
        public const string RANGE = "range"; // значение параметра дальности осветителя 
        public const string INTENSITY = "intensity"; // значение параметра интенсивности осветителя 
        public const string COLOR = "color"; // значение параметра цвета осветителя 

        public const string TYPE = "type"; // тип осветителя value: point, spot
        /// <summary>
        /// The key is the single letter z, not a longer word.
        /// </summary>
        public const string Z_DISTANCE = "z"; // ось z
        public const string COOKIE = "cookie"; // текстура прожектора
        public const string SPOT_ANGLE = "spot_angle"; // угол наклона прожектора
        public const string COOKIE_SIZE = "cookie_size"; // размер текстуры прожектора
        public const string ROTATION = "rotation";
        public const string MAIN_TEXTURE = "main_tex"; // овтечающий за основной спрайт осветильника
        public const string PARTICLE_TEXTURE = "particle_tex"; // овтечающий за партиклы осветильника
        public const string PARTICLE_TEXTURE_ODD = "particle_tex_odd";
        public const string CONTRAST_FACTOR = "contrast_factor"; // контраст
        public const string COLOR_FACTOR = "color_factor"; // цветовая гамма
        public const string INTENSITY_FACTOR = "intensity_factor"; // интенсивность
        public const string PARTICLE_FACTOR = "particle_factor"; // скорость движения частицы
        public const string SCALE = "scale"; // фоновая пульсация мерцания
    }
}
