/* Kept for the pages that link it; the site needs nothing from it. */
